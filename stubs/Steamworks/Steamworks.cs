// Stand-in for Steamworks.NET (Steamworks) and its SteamManager script: no Steam client runs here.
// SteamUserStats records the achievements set and how often the stats were stored.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        public static readonly List<string> AchievementsSet = new List<string>();
        public static int StoreCount;

        public static bool SetAchievement(string pchName)
        {
            AchievementsSet.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            StoreCount++;
            return true;
        }
    }
}

/// <summary>Stands for the Steam connection: Steam is told of achievements while this is active and enabled.</summary>
public class SteamManager : MonoBehaviour { }
