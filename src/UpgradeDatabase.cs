/*
 * Stores the pool of war-chest upgrades as an asset, split into three tier lists that
 * UpgradeManager draws from; each Upgrade carries display data plus the filters checked when one
 * is picked.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Upgrade
{
    public string ID;
    public string Name;
    public string Description;
    public Sprite Icon;
    public int Value;
    /// <summary>
    /// GetRandomUpgrade skips an upgrade once the player already holds Limit of it.
    /// </summary>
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

/// <summary>
/// The upgrade IDs used in UpgradeDatabase, parsed by name in GameLoop.ProcessUpgrade.
/// </summary>
public enum UpgradeID
{
    INTEL1, ARMY1, DINORES, RANDOM, SCORE20, INTEL2, ARMY2, BOTH1, SUPERSLOT,
    BLITZDURATION, BLITZFREQ, MORETRIVIA, MORECAPITALSFLAGS, SCORE50, SUPERWEP, GLOBALHINTS, BOTH3, SCORE100
}
