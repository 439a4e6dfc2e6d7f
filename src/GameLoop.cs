/*
 * GameLoop is a MonoBehaviour singleton for a world-map question game. It holds the scene
 * references, Inspector colours and per-run state, and tracks progress with a GamePhases value.
 * Awake publishes the instance. Start binds to the WMSK map, applies the map colours, reads the
 * CSV question tables, builds the answer-button list, subscribes to map highlight and click
 * events, and sets the phase to SETUP. OnEnable resets run state when Manager flags a same-session
 * restart. SaveGame writes the player and the progress through SaveLoad, and SaveGameStaggered
 * does the same one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class GameLoop : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. Unity runs the Awake methods of a loaded scene before any Start, so other
    /// components can read this field from their own Start.
    /// </summary>
    public static GameLoop Instance;

    public WorldMapStrategyKit.WMSK map;

    public enum GamePhases { SETUP, RESHOW, EXPLAIN, MAIN, MULTI, BACK, BLITZ, DEFEND, CONTINUEGAME, PREAMBLE, INTRO, DIALOGUE, FIRSTCOUNTRY, NEXTCOUNTRY, ANSWERCOUNTRY, TYPOENTERED, SUCCESS, FAILURE, GAMEWIN, GAMELOSE, TRIVIAQUESTION, TRIVIAANSWER, TRIVIASUCCESS, TRIVIAFAILURE, FLAGQUESTION, FLAGANSWER, FLAGSUCCESS, FLAGFAILURE, CAPITALQUESTION, CAPITALANSWER, CAPITALSUCCESS, CAPITALFAILURE, ENEMYNOTICED, ENEMYAPPEAR, ENEMYREAPPEAR, ENEMYSPREAD, ENEMYTAUNT, ENEMYQUESTION, ENEMYQUESTIONREVISIT, ENEMYFIGHT, ENEMYQUESTIONSUCCESS, ENEMYQUESTIONFAILURE, ENEMYFAILURE, ENEMYOVERFAILURE, OVERRUN, OVERRUNLOSS, OVERRUNSURVIVE, REVOLT, REVOLTANSWER, REVOLTSUCCESS, REVOLTFAILURE, MISSIONFIRST, MISSIONSELECT, MISSIONGENERATE, MISSIONCONFIRMED, MISSIONDONE, SUPERWEAPONAIM, SUPERWEAPONFIRE, UPGRADES, UPGRADESFIRST, UPGRADESCHOSEN, ASKARMY, ASKARMYQUESTION, ASKARMYCORRECT, ASKARMYFAILURE, CRAIGMEET, CRAIGSTART, CRAIGFIRST, CRAIGMAINPHASE, CRAIGCORRECT, CRAIGWRONG, CRAIGPAUSE, CRAIGEND };
    /// <summary>
    /// The upgrades an UpgradeNode can stand for.
    /// </summary>
    public enum Upgrades { ARMY1, INTEL1, INTEL2, ARMY2, BOTH1, SUPERSLOT, SUPERWEP, REVEALCONQUERED, DINORESIST, BLITZDURATION, BLITZFREQ, MORETRIVIA, MORECAPITALSFLAGS, CONQUERRANDOM, GLOBALHINTS };
    public enum EnemyQuestionResult { Success, Failure, Overfailure };
    /// <summary>
    /// Set to SETUP in Start, and again in OnEnable when a same-session restart is flagged.
    /// </summary>
    private GamePhases CurrentPhase;
    private GamePhases NextPhase;


    #region References
    /// <summary>
    /// Read from Manager.Player in Start and read again on a same-session restart, so this field
    /// follows whatever object Manager holds at that moment.
    /// </summary>
    public Player Player;
    [SerializeField] GameObject GameHUD;
    [SerializeField] AudioManager AudioManager;
    [SerializeField] TutorialManager TutorialManager;
    [SerializeField] Canvas TutorialCanvas;
    [SerializeField] GameObject IntelButton;
    [SerializeField] GameObject BackButton;
    [SerializeField] GameObject FindRemainingButton;
    [SerializeField] GameObject ContinueGameOverButton;
    [SerializeField] GameObject CountryNotes;
    [SerializeField] TextMeshProUGUI CountryNotesText;
    [SerializeField] GameObject UpgradeTreeNotification;
    [SerializeField] Button UpgradeTreeButton;
    [SerializeField] GameObject UpgradeAnimation;
    [SerializeField] GameObject WarChestUI;
    [SerializeField] TextMeshProUGUI WarChestCounter;
    [SerializeField] GameObject AnswerButtons;
    [SerializeField] GameObject UseIntelOnEnemyButton;
    [SerializeField] GameObject RecentreButton;
    [SerializeField] GameObject AnswerButtonA;
    [SerializeField] GameObject AnswerButtonB;
    [SerializeField] GameObject AnswerButtonC;
    [SerializeField] GameObject AnswerButtonD;
    /// <summary>
    /// Built in Start in the order A, B, C, D, so index 0 is AnswerButtonA and index 3 is
    /// AnswerButtonD.
    /// </summary>
    private List<GameObject> AnswerButtonList;
    [SerializeField] GameObject QuestionReward;
    [SerializeField] Image QuestionRewardIcon;
    public GameObject DialogueManager;
    [SerializeField] GameObject FlagMultiButtons;
    /// <summary>
    /// Created empty in Start; nothing in this code adds buttons to it.
    /// </summary>
    private List<GameObject> FlagAnswerButtonList;
    [SerializeField] GameObject FlagMultiButtons_Blitz;
    [SerializeField] GameObject FlagBlitzA;
    [SerializeField] GameObject FlagBlitzB;
    [SerializeField] GameObject Flag;
    [SerializeField] GameObject FlagDisplay;
    [SerializeField] GameObject Canvas;
    [SerializeField] GameObject TextInput;
    [SerializeField] GameObject TextCursor;
    [SerializeField] GameObject CharacterIcon;
    [SerializeField] TextMeshProUGUI DialogueBoxText;
    [SerializeField] Image DialogueArrow;
    [SerializeField] GameObject ChooseCountryPanel;
    [SerializeField] GameObject MutliFlag1;
    [SerializeField] GameObject MutliFlag2;
    [SerializeField] GameObject MutliFlag3;
    [SerializeField] GameObject MutliFlag4;
    [SerializeField] GameObject MutliFlag5;
    [SerializeField] GameObject MutliFlag6;
    [SerializeField] GameObject MissionPanel;
    [SerializeField] TextMeshProUGUI MissionPanelText;
    [SerializeField] GameObject MissionLocateNextButton;
    [SerializeField] TextMeshProUGUI MissionProgressCount;
    [SerializeField] Image MissionIcon;
    [SerializeField] TextMeshProUGUI RewardCount;
    [SerializeField] GameObject MissionLeftArrow;
    [SerializeField] GameObject MissionRightArrow;
    [SerializeField] TextMeshProUGUI MissionNumber;
    //Mission select panel 
    [SerializeField] GameObject MissionSelectPanel;
    [SerializeField] GameObject MissionButton1;
    [SerializeField] GameObject MissionButton2;
    [SerializeField] GameObject MissionButton3;
    [SerializeField] GameObject RewardIcon1;
    [SerializeField] GameObject RewardIcon2;
    [SerializeField] GameObject RewardIcon3;
    [SerializeField] Button MissionConfirmButton;
    [SerializeField] GameObject AskTheArmyButton;
    [SerializeField] Canvas ReferencePanel;
    [SerializeField] GameObject SidePanel;
    [SerializeField] GameObject SuperWeaponButton;
    [SerializeField] GameObject Explosion;

    [SerializeField] GameObject HeartPrefab;
    [SerializeField] GameObject SmokeEffectPrefab;
    [SerializeField] GameObject CantConquerThis;
    [SerializeField] GameObject CantConquerThis_AskArmy;


    #region HUD

    [SerializeField] GameObject StatsPanel;
    [SerializeField] TextMeshProUGUI ArmiesHUD;
    [SerializeField] TextMeshProUGUI IntelHUD;
    [SerializeField] TextMeshProUGUI ScoreHUD;
    [SerializeField] TextMeshProUGUI ScoreMultiplierHUD;
    [SerializeField] GameObject ScoreMaxGlow;
    [SerializeField] Text PauseMenuCountryTotal;
    [SerializeField] GameObject EnemyWarningPanel;
    [SerializeField] Text EnemyWarningText;
    [SerializeField] GameObject BlitzCraigTimerObj;
    [SerializeField] GameObject BlitzCraigTimerObj_Flag;
    [SerializeField] TextMeshProUGUI BlitzCraigTimerText;
    [SerializeField] TextMeshProUGUI BlitzCraigTimerText_Flag;
    [SerializeField] GameObject BlitzCraigNotification;
    [SerializeField] Button BlitzCraigButton;
    [SerializeField] GameObject BlitzBar;
    [SerializeField] Image BlitzBarFill;

    #endregion

    #region Sprites

    [SerializeField] Sprite EvilIcon;
    [SerializeField] Sprite SpyIcon;
    [SerializeField] Sprite EnemyIcon;
    [SerializeField] Sprite CraigIcon;
    [SerializeField] Texture2D AimCursor;

    #endregion

    [SerializeField] GameObject ArmyWorldIcon;
    [SerializeField] GameObject FadingText;
    [SerializeField] public GameObject Checkmark;
    [SerializeField] GameObject GreenHit;

    #endregion

    #region Inspector Color Fields
    /// <summary>
    /// ///////////////COLOURS//////////////////
    /// </summary>
    [SerializeField] Color ConqueredColor = new Color(1f, 1f, 1f);
    [SerializeField] Color UnconqueredColor = new Color(1f, 1f, 1f);
    /// <summary>
    /// Mixed with EnemyColor in Start to produce ContestedColor.
    /// </summary>
    [SerializeField] Color SelectableColor = new Color(1f, 1f, 1f);
    [SerializeField] Color SelectedColor = new Color(1f, 1f, 1f);
    [SerializeField] Color FrontiersColor = new Color(1f, 1f, 1f);
    /// <summary>
    /// Used as the map's fillColor in Start, not for conquered or unconquered countries.
    /// </summary>
    [SerializeField] Color MouseoverColor = new Color(1f, 1f, 1f);
    [SerializeField] Color OutlineColor = new Color(1f, 1f, 1f);
    /// <summary>
    /// COLORS
    /// </summary>
    [SerializeField] Color SuperweaponHoverColor = new Color(1f, 1f, 1f);
    /// <summary>
    /// Weighted two parts to one against SelectableColor when Start computes ContestedColor.
    /// </summary>
    [SerializeField] Color EnemyColor = new Color(1f, 1f, 1f);
    [SerializeField] Color ButtonDisabledDefaultColor = new Color(1f, 1f, 1f);
    [SerializeField] Color ButtonDisabledCorrect = new Color(1f, 1f, 1f);
    [SerializeField] Color ButtonCorrect = new Color(1f, 1f, 1f);
    [SerializeField] Color ButtonWrong = new Color(1f, 1f, 1f);
    //DIALOGUE
    [SerializeField] Color EvilTextColour = new Color(1f, 1f, 1f);
    [SerializeField] Color SpyTextColour = new Color(1f, 1f, 1f);
    [SerializeField] Color EnemyTextColour = new Color(1f, 1f, 1f);
    [SerializeField] Color CraigTextColour = new Color(1f, 1f, 1f);
    //StatsPanel
    [SerializeField] Color ArmyTextColour = new Color(1f, 1f, 1f);
    [SerializeField] Color IntelTextColour = new Color(1f, 1f, 1f);
    [SerializeField] Color ScoreTextColour = new Color(1f, 1f, 1f);

    #endregion

    #region Default Field Values

    private string InputText = string.Empty;
    /// <summary>
    /// Starts at -1, which is below any valid list index.
    /// </summary>
    private int SelectedCountryIndex = -1;
    private List<string> SelectableCountries = new List<string>();
    private List<string> CurrentDialogue = new List<string>();
    private string[,] LandLinks = CountryDetails.LandLinks;

    /// <summary>
    /// Filled in Start from the "TriviaQuestions" table. TriviaQuestions below is a separate list
    /// that Start does not fill.
    /// </summary>
    private List<Dictionary<string, object>> AllTriviaQuestions = new List<Dictionary<string, object>>();
    private List<Dictionary<string, object>> TriviaQuestions = new List<Dictionary<string, object>>();
    private List<Dictionary<string, object>> CountryQuestions = new List<Dictionary<string, object>>();
    private List<Dictionary<string, object>> Capitals = new List<Dictionary<string, object>>();

    private Question CurrentQuestion = new Question();
    private List<string> ScrambledAnswers = new List<string>();
    private TextMeshProUGUI DisplayedText;
    private TextMeshProUGUI DisplayedTextCursor;
    private int TextCursorPosition;
    private int LastConqueredIndex;
    private int LastHightlightedIndex;
    private List<GameObject> AllNodes = new List<GameObject>();
    private int RemainingCountryLastSelectedIndex;
    private string SelectedCountryName;
    private string InputCountryName;
    private bool CountryWasClicked;
    private bool AskArmyPause;
    private bool EnemyReappearing;
    /// <summary>
    /// Not an Inspector field: it is derived in Start from EnemyColor and SelectableColor.
    /// </summary>
    private Color ContestedColor;
    private bool BackButtonClicked;
    private string SelectedCapitalsCountry;
    private bool NodeLinesGenerated;
    private List<Mission> GeneratedMissions = new List<Mission>();
    private string SelectedUpgradeDescription;
    private int SelectedMission;
    private int MissionPanelIndex;
    private bool MissionJustGranted;
    private string MissionCompleteReward;
    private int MissionConquersRequired = 8;
    private int MissionFindCountryIndex;

    //AUDIO
    private float MusicTimer;

    //timers for blitz
    public float CraigTimer;
    private int CraigQuestionsCorrect;
    private int CraigQuestionsIncorrect;
    private int BlitzAchievementCounter;
    private int BlitzGameRunCount;
    private int BlitzGameRunTotal = 25;
    private bool DontUpdateUI;

    public bool HighscoreAchieved;
    private int ConquerScore = 100;
    private int QuestionScore = 50;
    private int WinScoreBonus = 3000;
    private int MissionScoreBonus = 500;

    private List<GameObject> SmokeObjects = new List<GameObject>();

    //Queue
    private List<Sprite> IconQueue = new List<Sprite>();
    private GameObject IconOverlayLayer;

    private AnimationManager AnimationManager;
    private const float DefaultFlyDuration = 2.0f;
    private List<string> DialogueSoundQueue = new List<string>();

    /// <summary>
    /// The constant is declared on a later line, but C# constants can be referenced anywhere in the
    /// class, so this starts at 0.5.
    /// </summary>
    private float BackSpaceTimer = BackSpaceTimerDefault;
    private const float BackSpaceTimerDefault = 0.5f;

    private Coroutine PreviousIntelCoroutine;
    #endregion

    /// <summary>
    /// Awake runs before Start and before the first OnEnable, so Instance is set even while the
    /// other fields are still unbound.
    /// </summary>
    void Awake()
    {
        Instance = this;

    }
    #region Unity Callbacks


    void Start()
    {
        // Overwrites whatever was assigned to the public map field in the Inspector with the WMSK
        // singleton.
        map = WorldMapStrategyKit.WMSK.instance;

        Player = Manager.Player;
        map.fillColor = MouseoverColor;
        map.frontiersColor = FrontiersColor;
        map.outlineColor = OutlineColor;
        // Province borders reuse the frontier colour, so both kinds of border draw alike.
        map.provincesColor = FrontiersColor;
        map.cursorColor = Color.black;
        map.showCursor = false;

        // Averages the colours per channel, with the enemy colour counted twice. For example,
        // EnemyColor (1, 0, 0, 1) and SelectableColor (0, 1, 0, 1) give (0.667, 0.333, 0, 1).
        ContestedColor = (EnemyColor + EnemyColor + SelectableColor) / 3;

        DisplayedText = TextInput.GetComponent<TextMeshProUGUI>();
        DisplayedTextCursor = TextCursor.GetComponent<TextMeshProUGUI>();
        // Kept so that OnEnable can later destroy the icons placed on this layer.
        IconOverlayLayer = map.GetOverlayLayer(true);


        //read in questions
        AllTriviaQuestions = CSVReader.Read("TriviaQuestions");
        CountryQuestions = CSVReader.Read("CountryQuestions");
        Capitals = CSVReader.Read("Capitals");

        AnswerButtonList = new List<GameObject> { AnswerButtonA, AnswerButtonB, AnswerButtonC, AnswerButtonD };
        FlagAnswerButtonList = new List<GameObject>();

        AnimationManager = GetComponent<AnimationManager>();

        // Start runs only once in a component's lifetime, so disabling and re-enabling the object
        // for a restart does not subscribe these handlers a second time.
        map.OnCountryHighlight += CalculateCountryMouseoverHighlights;
        map.OnProvinceHighlight += CalculateProvinceMouseoverHighlights;
        map.OnCountryClick += CheckCountryWasClicked;


        // This is the phase the loop begins from; OnEnable puts it back here on a restart.
        CurrentPhase = GamePhases.SETUP;


    }
    /// <summary>
    /// Unity calls this on the first activation, before Start, and again on each re-enable. The
    /// reset branch runs only when Manager has flagged a same-session restart.
    /// </summary>
    void OnEnable()
    {
        if (Manager.Instance.SameSessionRestart == true)
        {
            CurrentPhase = GamePhases.SETUP;
            // Clears the texture of the waving flag so the last run's flag does not stay on
            // screen.
            FlagDisplay.GetComponent<WavySprite>().texture = null;

            // The flag is cleared at once, so a later disable and enable does not reset the run
            // again.
            Manager.Instance.SameSessionRestart = false;
            Player = Manager.Player;
            // Clears the per-run collections and timers, so leftover nodes, selectable countries
            // and music timing don't carry into the new run.
            ClearDialogue();
            AllNodes.Clear();
            SelectableCountries.Clear();
            MusicTimer = 0;
            MissionPanel.SetActive(false);

            // Unity defers Destroy to the end of the frame, so every child is still there to visit
            // while this loop iterates the transform.
            foreach (Transform child in IconOverlayLayer.transform)
            {
                Destroy(child.gameObject);
            }
        }

       


        // Runs on every enable, whether or not this is a restart.
        AudioManager.Play("AmbienceControl");
    }
    #endregion

    /// <summary>
    /// Reads the options kept in PlayerPrefs, and turns the camera half a turn about its view axis
    /// for an upside-down game.
    /// </summary>
    private void CheckGameOptions()
    {
        // If the key is missing, the default of 0 is read, so FasterFlying becomes false.
        Manager.Instance.FasterFlying = PlayerPrefs.GetInt("FasterFlying", 0) == 1;
        // Sets an absolute rotation, so any earlier tilt of the camera about x or y is replaced by
        // zero.
        Camera.main.transform.rotation = Quaternion.Euler(0f, 0f, Player.UpsideDown ? 180f : 0f);
    }

    /// <summary>
    /// Writes the current player first, then the progress that Manager holds.
    /// </summary>
    private void SaveGame()
    {
        SaveLoad.Save(Player);
        SaveLoad.SaveProgress(Manager.PlayerProgress);
    }

    /// <summary>
    /// Saves a frame later, once the phase change that asked for it has finished.
    /// </summary>
    private IEnumerator SaveGameStaggered()
    {
        // Calling this method directly only creates an iterator. It has to go through
        // StartCoroutine, which resumes it on the next frame so SaveGame runs then.
        yield return null;
        SaveGame();
    }
}
