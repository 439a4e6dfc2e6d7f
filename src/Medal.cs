using UnityEngine;

/// <summary>
/// One medal slot: its ID, its tier (2 silver, 3 gold, anything else a win), and its image on the
/// score screen and in the cabinet.
/// </summary>
[System.Serializable]
public class Medal
{
    public string ID;
    public int Tier;
    public GameObject gameObj;
    public GameObject gameObjCabinet;
}
