/*
 * Serializable progress kept across games and written by SaveLoad.SaveProgress: achievement
 * counters, medal records, discovered countries, highscores and tutorial flags. The constructor
 * creates all four collections. Progress loaded from disk can still hold nulls, which MedalManager
 * and ReferenceManager replace with empty lists.
 */
using System.Collections.Generic;

[System.Serializable]
public class Progress
{
    public Dictionary<string, int> AchievementProgress;

    public List<MedalData> MedalProgress;

    public List<string> DiscoveredCountries;
    public List<string> DiscoveredCapitalCountries;

    public int CountryHighscore;
    public int CapitalHighscore;
    public int FlagHighscore;

    public bool WelcomeTutFlag;
    public bool ArmyTutFlag;
    public bool BlitzTutFlag;
    public bool UpgradeTutFlag;
    public bool MissionTutFlag;
    public bool ScoreTutFlag;
    public bool ReferencesTutFlag;
    public bool AsktheArmyFlag;
    public bool DinosaurTutFlag;

    public Progress()
    {
        AchievementProgress = new Dictionary<string, int>();
        DiscoveredCountries = new List<string>();
        DiscoveredCapitalCountries = new List<string>();
        MedalProgress = new List<MedalData>();
    }
}

[System.Serializable]
public class MedalData
{
    public string Continent;
    public string ID;
    /// <summary>
    /// MedalManager.AddMedal adds one to this each time the same ID is won on the same continent.
    /// </summary>
    public int Count;

    public MedalData(string id, string continent, int count)
    {
        ID = id;
        Continent = continent;
        Count = count;
    }
}
