using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu, and the state that the menu and the game share: the player of the current game, the
/// long-term progress, the medal thresholds and the options.
/// </summary>
public class Manager : MonoBehaviour
{
    public static Manager Instance;
    /// <summary>
    /// A new Player until a game replaces it, so the menu can read it before any game.
    /// </summary>
    public static Player Player = new Player();
    public static Progress PlayerProgress;

    public bool SameSessionRestart;
    public bool GameContinued;
    public bool FasterFlying;

    public GameObject MouseoverBox;
    public GameObject MouseoverText;

    public int SilverMedalScore = 30000;
    public int GoldMedalScore = 38000;
    public int SilverMedalScoreContinent = 7000;
    public int GoldMedalScoreContinent = 8500;

    [SerializeField] GameObject MainPanel;
    [SerializeField] GameObject NewGamePanel;
    [SerializeField] GameObject GameRoot;
    [SerializeField] Button ContinueButton;
    [SerializeField] Toggle CapitalsToggle;
    [SerializeField] Toggle FlagsToggle;
    [SerializeField] Toggle UpsideDownToggle;
    [SerializeField] Toggle BlitzGameToggle;
    [SerializeField] Toggle HardcoreToggle;
    [SerializeField] Toggle NoDinoToggle;
    [SerializeField] Toggle FasterFlyingToggle;

    [SerializeField] Canvas ScoreScreen;
    [SerializeField] TextMeshProUGUI ScoreText;
    [SerializeField] GameObject NewHighscoreText;
    [SerializeField] Transform NewMedalsPanel;
    [SerializeField] GameObject NewMedalPrefab;

    bool GameRanThisSession;

    void Awake()
    {
        Instance = this;
        PlayerProgress = new Progress();
        if (SaveLoad.ProgressExists())
        {
            SaveLoad.LoadProgress(ref PlayerProgress);
        }
    }

    void Start()
    {
        UpdateContinueButton();
        FasterFlyingToggle.isOn = PlayerPrefs.GetInt("FasterFlying", 0) == 1;
        AudioManager.instance.Play("M_MenuMusic");
    }

    /// <summary>
    /// The faster-flying option, kept in PlayerPrefs, where GameLoop reads it when a game starts.
    /// </summary>
    public void SetFasterFlying(bool on)
    {
        PlayerPrefs.SetInt("FasterFlying", on ? 1 : 0);
    }

    /// <summary>
    /// Pauses the game while a tutorial note shows, and resumes it when the note closes.
    /// </summary>
    public void TutorialPauseUnpause()
    {
        Time.timeScale = Time.timeScale == 0f ? 1f : 0f;
    }

    public void SetDefaultCursor()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    /// <summary>
    /// Starts a new game on "World" or on a continent, in the mode and with the modifiers the menu's
    /// toggles hold. Country mode is played when neither capitals nor flags are chosen.
    /// </summary>
    public void StartGame(string region)
    {
        Player = new Player();
        Player.CapitalMode = CapitalsToggle.isOn;
        Player.FlagMode = FlagsToggle.isOn && !Player.CapitalMode;
        Player.CountryMode = !Player.CapitalMode && !Player.FlagMode;
        Player.UpsideDown = UpsideDownToggle.isOn;
        Player.BlitzGame = BlitzGameToggle.isOn;
        Player.Hardcore = HardcoreToggle.isOn;
        Player.NoDino = NoDinoToggle.isOn;

        Player.Continent = region;
        // The geodata file is named after the region without spaces or hyphens: "The Americas"
        // is read from TheAmericas.
        Player.ContinentFile = region.Replace(" ", string.Empty).Replace("-", string.Empty);
        Player.IsContinentGame = region != "World";
        Player.BonusUpgrades = Player.IsContinentGame ? 3 : 9;

        GameContinued = false;
        LaunchGame();
    }

    /// <summary>
    /// Resumes the saved game.
    /// </summary>
    public void ContinueGame()
    {
        SaveLoad.Load(ref Player);
        GameContinued = true;
        LaunchGame();
    }

    void LaunchGame()
    {
        // A game that already ran in this session leaves state behind, which GameLoop clears on
        // enable when this is set.
        SameSessionRestart = GameRanThisSession;
        GameRanThisSession = true;
        MainPanel.SetActive(false);
        NewGamePanel.SetActive(false);
        GameRoot.SetActive(true);
    }

    /// <summary>
    /// Leaves a finished game for the score screen: the score, a new high score, every medal slot
    /// and the medals just won.
    /// </summary>
    public void ShowScoreScreen()
    {
        GameRoot.SetActive(false);
        ScoreScreen.enabled = true;
        ScoreText.text = "Reparations: " + Player.Score.ToString() + " billion";
        NewHighscoreText.SetActive(GameLoop.Instance.HighscoreAchieved);
        MedalManager.Instance.RefreshMedals();

        foreach (Transform child in NewMedalsPanel)
        {
            Destroy(child.gameObject);
        }
        foreach (KeyValuePair<string, Sprite> medal in MedalManager.Instance.NewMedalImages)
        {
            GameObject newMedal = Instantiate(NewMedalPrefab, NewMedalsPanel);
            newMedal.name = medal.Key;
            newMedal.GetComponent<Image>().sprite = medal.Value;
        }
    }

    public void ReturnToMenu()
    {
        ScoreScreen.enabled = false;
        MainPanel.SetActive(true);
        UpdateContinueButton();
        AudioManager.instance.Play("M_MenuMusic");
    }

    /// <summary>
    /// Continue is offered only while a save exists whose game is not over and has a conquered
    /// country, which a continued game starts from.
    /// </summary>
    void UpdateContinueButton()
    {
        Player saved = null;
        if (SaveLoad.SaveExists())
        {
            SaveLoad.Load(ref saved);
        }
        ContinueButton.interactable = saved != null && !saved.GameOver && saved.ConqueredCountries.Count > 0;
    }
}
