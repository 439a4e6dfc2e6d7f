using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class AchievementDatabase : ScriptableObject
{
    /// <summary>
    /// Keep this list in the same order as the AchievementID enum, because items are looked up by
    /// the enum's integer value.
    /// </summary>
    public List<Achievement> Achievements;
}

/// <summary>
/// One value per achievement, in the order of AchievementDatabase.Achievements.
/// </summary>
public enum AchievementID
{
    ACH_WIN0, ACH_WIN1, ACH_WIN2, ACH_LOSE, ACH_USA1, ACH_DOWNUNDER1, ACH_DOWNUNDER2, ACH_CAPITALS1, ACH_CAPITALS2, ACH_FLAGS1,
    ACH_FLAGS2, ACH_BLITZ1, ACH_BLITZ2, ACH_TRIVIA1, ACH_TRIVIA2, ACH_TRIVIA3, ACH_DINO, ACH_MISSION1, ACH_MISSION2, ACH_SUPERWEAPON
}
