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
