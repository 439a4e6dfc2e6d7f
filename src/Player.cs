/*
 * Serializable state of one game in progress, written and read as a whole by SaveLoad.Save and
 * SaveLoad.Load. The constructor creates every list and dictionary, so a new game never holds null
 * collections, and it sets the starting counters. Name starts empty, but Continent and
 * ContinentFile stay null until set.
 */
using System.Collections.Generic;

[System.Serializable]
public class Player
{
    public string Name;
    public string Continent;
    public string ContinentFile;

    public bool IsContinentGame;

    public bool GameOver;
    public bool CountryMode;
    public bool CapitalMode;
    public bool FlagMode;
    public bool UpsideDown;

    public bool BlitzGame;
    public bool Hardcore;
    public bool DinoEverywhere;
    public bool USStates;
    public bool NoDino;

    public List<FlagMultiValues> FlagMultiData;

    public List<string> ConqueredCountries;

    public List<string> UpgradeBonusCountries;

    public List<string> RevoltedCountries;

    public List<string> EnemyCountries;
    public List<string> HalfEnemyCountries;

    public List<string> CompletedFlags;

    public List<int> CompletedQuestionIndex;

    public List<string> CompletedCapitalCountries;

    public Dictionary<int, List<string>> IncorrectTriviaAnswers;

    public Dictionary<int, List<string>> IncorrectCountryAnswers;

    public Dictionary<string, string> HintedCountries;

    public int Armies;
    public int Intel;

    public int BonusUpgrades;

    public int Score;
    public float ScoreMultiplyer;
    public float ScoreMultiplyerMax;

    public int TriviaCorrectCount;
    public int DinoDefeatCount;
    public int Superweapons;

    public List<string> CompletedMissionNames;
    public List<Mission> CurrentMissions;
    public int BonusMissionCount;

    public bool RevealConquered;
    public bool GlobalHints;

    public bool EnemyFirstAppeared;
    public int EnemyCountriesToLose;
    public int EnemyReturnCountdown;

    public float TriviaChanceModifier;
    public float EnemyChanceModifier;

    public float TriviaChanceBonus;
    public float CapitalFlagChanceBonus;

    public int UpgradesAvailable;
    public bool HasEncounteredUpgrade;
    public Dictionary<string, int> UpgradesAcquired;

    public int BlitzCraigs;

    public bool HasMetCraig;
    public float TotalCraigTime;
    public int CraigCountdown;
    public int ConquestsRequiredForCraig;

    public Player()
    {
        Name = string.Empty;

        ConqueredCountries = new List<string>();
        UpgradeBonusCountries = new List<string>();
        RevoltedCountries = new List<string>();
        EnemyCountries = new List<string>();
        HalfEnemyCountries = new List<string>();
        CompletedFlags = new List<string>();
        CompletedQuestionIndex = new List<int>();
        CompletedCapitalCountries = new List<string>();
        IncorrectTriviaAnswers = new Dictionary<int, List<string>>();
        IncorrectCountryAnswers = new Dictionary<int, List<string>>();

        CompletedMissionNames = new List<string>();
        UpgradesAcquired = new Dictionary<string, int>();
        HintedCountries = new Dictionary<string, string>();
        FlagMultiData = new List<FlagMultiValues>();

        // A new game starts with 5 armies and 5 intel.
        Armies = 5;
        Intel = 5;

        Score = 0;
        // The score multiplier starts at 1 with a ceiling of 2.
        ScoreMultiplyer = 1;
        ScoreMultiplyerMax = 2;

        Superweapons = 0;

        CurrentMissions = new List<Mission>();

        TriviaChanceModifier = 0;
        EnemyChanceModifier = 0;

        EnemyFirstAppeared = false;
        // EnemyCountriesToLose starts at 5, and EnemyFirstAppeared starts false.
        EnemyCountriesToLose = 5;

        TriviaChanceBonus = 0;
        CapitalFlagChanceBonus = 0;

        UpgradesAvailable = 0;

        BlitzCraigs = 0;

        // ConquestsRequiredForCraig is set first because CraigCountdown copies it, so the
        // countdown starts full at 10.
        ConquestsRequiredForCraig = 10;
        CraigCountdown = ConquestsRequiredForCraig;

        // Country mode is on by default; the other mode flags keep their default of false.
        CountryMode = true;
    }
}
