using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One chest reward. Limit caps how many times a player can take it. WorldOnly, FlagsOnly and
/// LettersOnly restrict it to matching games.
/// </summary>
[System.Serializable]
public class Upgrade
{
    public string ID;
    public string Name;
    public string Description;
    public Sprite Icon;
    public int Value;
    public int Limit;
    public bool WorldOnly;
    public bool LettersOnly;
    public bool FlagsOnly;
}

[CreateAssetMenu]
public class UpgradeDatabase : ScriptableObject
{
    public List<Upgrade> UpgradesT1;
    public List<Upgrade> UpgradesT2;
    public List<Upgrade> UpgradesT3;

}
