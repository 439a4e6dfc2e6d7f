using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Playables;
using WorldMapStrategyKit;

// this is the big one.
public partial class GameLoop : MonoBehaviour
{
    void Update()
    {
        // Nothing in this method runs while a tutorial is shown, so the phase machine, CraigTimer,
        // MusicTimer and the drag re-enable at the end all stay frozen until it closes.
        if (TutorialCanvas.enabled)
        {
            return;
        }

        switch (CurrentPhase)
        {
            // first time only loading phase, should be some way of saving the data so this only loads the first time? 
            case GamePhases.SETUP:
                LoadGeodata();
                map.CenterMap();
                map.showCursor = false;
                EnemyReappearing = true;
                MissionPanelIndex = 0;
                BlitzGameRunCount = 0;
                HighscoreAchieved = false;
                ResetInputText();
                HUDBasicsEnable();
                UpdateUI();
                MusicCheckAndPlay();
                // This is set before UpdateHightlighting so the first highlight pass sees no
                // selected country.
                SelectedCountryIndex = -1;
                UpdateHightlighting();
                CheckGameOptions(); // handles PlayerPrefs for Options.cs
                SetupScoreUI();
                HideAllLabels();
                SetUpLabelCentres();
                MedalManager.Instance.ClearScoreScreenMedals();
                ReferenceManager.Instance.InitView();
                RefineQuestionsToContinent();

                if (!Manager.PlayerProgress.WelcomeTutFlag)
                {
                    TutorialManager.DisplayTutorial("Welcome");
                    Manager.PlayerProgress.WelcomeTutFlag = true;
                }

                // SETUP runs for a single frame and then hands over to either the continue path or
                // the new-game path.
                if (Manager.Instance.GameContinued)
                {
                    CurrentPhase = GamePhases.CONTINUEGAME;
                }
                else { CurrentPhase = GamePhases.PREAMBLE; }
                break;


            case GamePhases.PREAMBLE:
                // The times stack. For example, a blitz hardcore game gets 20 - 3 - 2 = 15
                // seconds, blitz alone gets 18, and a continent game that is also blitz hardcore
                // gets 7. With bool operands, & gives the same result as &&.
                Player.TotalCraigTime = 20f;
                if (Player.BlitzGame & Player.Hardcore) { Player.TotalCraigTime = Player.TotalCraigTime - 3f; }
                if (Player.BlitzGame) { Player.TotalCraigTime = Player.TotalCraigTime - 2f; }
                if (Player.IsContinentGame) { Player.TotalCraigTime = Player.TotalCraigTime - 8f; }
                UpdateDialogue(CurrentPhase);
                SetStartingCountry();
                CreateDinoDelay(true);

                AudioManager.Play("Fuhrer_ItsTime");
                //update state to move onto next phase when player clicks
                CurrentPhase = GamePhases.DIALOGUE;

                if (Player.BlitzGame)
                {
                    Player.Armies = 1;
                    Player.Intel = 0;

                    // write bird dialogue for blitz

                    UpdateDialogue(GamePhases.CRAIGSTART);
                    NextPhase = GamePhases.CRAIGSTART;

                    // the whole world is selectable. The Neighbour function wont work at the start of a Blitz game. 
                    foreach (Country country in map.countries) { SelectableCountries.Add(country.name); }
                    ResetSelectedCountry();
                    UpdateHightlighting();
                }

                // for normal path
                else
                {
                    NextPhase = GamePhases.FIRSTCOUNTRY;
                    GenerateUpgrades(true);
                }

                IconTextUpdateOnStart();

                break;

            case GamePhases.CONTINUEGAME:
                // A continued game needs at least one conquered country; otherwise the phase is
                // left unchanged.
                if (Player.ConqueredCountries.Count() > 0)
                {
                    ResetNeighbouringCountries(true); // this will cover blitz mode as well, by allowing all countries (when the conquered counties are empty).
                    StatsPanel.SetActive(true);

                    // bird speaks on loading

                    AudioManager.Play("Fuhrer_BackToWork");

                    UpdateDialogue(GamePhases.CONTINUEGAME); // this loads up a generic dialogue

                    if (Player.BlitzGame)
                    {
                        NextPhase = GamePhases.CRAIGSTART;
                        UpdateDialogue(GamePhases.CRAIGSTART);
                    }

                    else
                    {
                        GenerateUpgrades(false);
                        UpdateDialogue(GamePhases.NEXTCOUNTRY);
                        NextPhase = GamePhases.NEXTCOUNTRY;
                    }


                    CurrentPhase = GamePhases.DIALOGUE;

                    IconTextUpdateOnStart();
                }
                else { Debug.Log("this shouldn't happen, it's loading with 0 conq countries"); }
                break;

            // this is a simple scrolling of text phase that proceeds to the next phase
            case GamePhases.DIALOGUE:
                // Dialogue advances only while more than one entry is queued, so the last entry
                // stays on screen when the phase moves on. Clicks are ignored while the camera is
                // flying.
                if (CurrentDialogue.Count() > 1)
                 {
                    if (!map.isFlying)
                    {
                        if (Input.GetMouseButtonUp(0) || Input.GetKeyDown(KeyCode.Return))
                        {
                            ScrollDialogue();
                            BackButtonClicked = true; // purple!
                        }                        
                        DialogueArrow.enabled = true;
                    }
                }
                else
                {
                    CurrentPhase = NextPhase;
                    UpdateUI();
                    ToggleCountryHighlight();
                    DialogueArrow.enabled = false;

                    // These are tutorials are triggered after dialogue to make sure sequentially correct dialogue and tutorial
                    // default checks if tut has been seen already. Ideally all tutorials would have a direct flag to simply play once.
                    if (!Manager.PlayerProgress.DinosaurTutFlag && Player.EnemyCountries.Count > 0)
                    {
                        TutorialManager.DisplayTutorial("Dino Dictator");
                        Manager.PlayerProgress.DinosaurTutFlag = true;
                    }
                    // autosave doesn't fire much at all if you forget to reset the flag
                    StartCoroutine(SaveGameStaggered()); 
                }
                break;

            case GamePhases.FIRSTCOUNTRY:

                // StatsPanel being inactive serves as a first-frame flag. The fly-to and the flag
                // question happen once, and later frames only poll typed input.
                if (StatsPanel.activeSelf == false)
                {
                    StatsPanel.SetActive(true);
                    UpdateHightlighting();
                    FlyToCountry(SelectedCountryIndex, DefaultFlyDuration, false, false); 

                    if (Player.FlagMode) { GenerateMultiflagQuestion(); }    
                }
                
                if (!Player.FlagMode) { CountryInput(GamePhases.ANSWERCOUNTRY); }
                break;

            case GamePhases.NEXTCOUNTRY:
                // A click only counts when a country is under the cursor and the mouse is over
                // neither the mission panel nor the reference panel, so a click on those panels
                // does not select the country behind them.
                if (CountryWasClicked == true && map.countryHighlightedIndex > -1 && MissionPanel.GetComponentInChildren<CheckIfMouseoverUI>().mouseIsOver == false && ReferencePanel.GetComponentInChildren<ReferenceHover>().mouseIsOver == false)
                {
                    SelectedCountryIndex = map.countryHighlightedIndex;
                    SelectedCountryName = map.countries[SelectedCountryIndex].name;

                    // remove country from selectables list                    
                    SelectableCountries.Remove(SelectedCountryName);


                    FlyToCountry(SelectedCountryIndex, 1.0f, false, false);
                    UpdateHightlighting();

                    // A couple of checks to handle if the country is the enemy or a hinted one

                    if (Player.HalfEnemyCountries.Contains(SelectedCountryName))
                    {
                        CurrentPhase = GamePhases.ENEMYQUESTION;
                    }
                    else
                    {
                        if (Player.HintedCountries.ContainsKey(SelectedCountryName))
                        {
                            InputText = Player.HintedCountries[SelectedCountryName];
                            UpdateDisplayedText();
                            if (Player.GlobalHints) { GrantFirstLetter(); }
                        }

                        NextPhase = GamePhases.ANSWERCOUNTRY;
                        CurrentPhase = GamePhases.DIALOGUE;

                        // Seperate to if/else bc a hint could be enemy country.  
                        if (Player.EnemyCountries.Contains(SelectedCountryName))
                        {
                            UpdateDialogue(GamePhases.ENEMYTAUNT);
                            ScrollDialogue();
                        }
                    }

                    MissionPanel.SetActive(false);
                    MissionJustGranted = false; // need to reset this back on click, otherwise it's missing some ref to takeover button. 


                    // Additional flag checker to ensure question is generated regardless of current state
                    if (Player.FlagMode)
                    {
                        GenerateMultiflagQuestion();
                    }
                }

                // This is cleared every frame, so a click only counts on the frame it arrives.
                CountryWasClicked = false;

                // overrides the standard country hightlighting to handle the Superweapon hovering and highlighting 
                if (MissionPanel.GetComponentInChildren<CheckIfMouseoverUI>().mouseIsOver)
                {
                    map.enableCountryHighlight = false;

                    HighlightSuperweaponCountries();
                    map.fillColor = SuperweaponHoverColor;
                }
                else
                {                    
                    map.fillColor = MouseoverColor; // deploys default fillcolor if the mouse if over the mission panel but not the super image or neighbours
                    // Highlighting is restored once, on the frame the mouse leaves the mission
                    // panel, and not on every frame.
                    if (MissionPanel.GetComponentInChildren<CheckIfMouseoverUI>().mouseExitedLastFrame)
                    {
                        UpdateHightlighting();
                    }
                }

           
                break;

            // here the player will need to guess a country via input
            case GamePhases.ANSWERCOUNTRY:

                if (!Player.FlagMode) { CountryInput(GamePhases.ANSWERCOUNTRY); }

                break;

            // handles generation of enemy questions
            case GamePhases.ENEMYQUESTION:

                var indexTracker = -1;

                var selectedQuestion = new Dictionary<string, object>();
                var qindexList = new List<int> { };
                

                for (int i = 0; i < CountryQuestions.Count(); i++)
                {
                    if (CountryQuestions[i]["Country"].ToString() == SelectedCountryName)
                    {
                        qindexList.Add(i);
                    }
                }

                // CountryQuestions must hold at least one entry whose Country matches
                // SelectedCountryName; with an empty qindexList, Range(0, 0) returns 0 and
                // qindexList[0] throws.
                indexTracker = qindexList[UnityEngine.Random.Range(0, qindexList.Count())];
                selectedQuestion = CountryQuestions[indexTracker];
                

                GenerateCurrentQuestion(indexTracker, selectedQuestion);
                GenerateTriviaButtonText();

                // Handles instances where the question has been seen and logs them incorrect already
                if (Player.IncorrectCountryAnswers.Keys.Contains(indexTracker))
                {
                    UpdateDialogue(GamePhases.ENEMYQUESTIONREVISIT);
                    ChooseCountryPanel.SetActive(false);
                }
                else { UpdateDialogue(GamePhases.ENEMYQUESTION); }

                ScrollDialogue();
                NextPhase = GamePhases.ENEMYFIGHT;
                CurrentPhase = GamePhases.DIALOGUE;
                break;

            // the focus is on the buttons that relate to the enemy fight
            case GamePhases.ENEMYFIGHT:

                // transition back to trivia buttons after completion
                if (UseIntelOnEnemyButton.activeSelf == false)
                {
                    UpdateUI();
                }

                break;


            // text states before/during/after the process of conquering a country, uses parent function
            case GamePhases.SUCCESS:
                ProcessConquerSuccess(false); // false because it's not an auto-conquer with no trivia

                // The && short-circuit means RollUniquePhase is never called on a win. The default
                // return to NEXTCOUNTRY applies only when neither method returns true.
                if (!CheckForWin() && !RollUniquePhase())
                {
                    NextPhase = GamePhases.NEXTCOUNTRY;
                    CurrentPhase = GamePhases.DIALOGUE;
                    UpdateDialogue(NextPhase);
                }
                break;

            
            case GamePhases.FAILURE:

                if (CheckForLoss())
                {
                    NextPhase = GamePhases.GAMELOSE;
                    UpdateDialogue(GamePhases.GAMELOSE);
                }
                else { NextPhase = GamePhases.ANSWERCOUNTRY; }
                CurrentPhase = GamePhases.DIALOGUE;

                break;


            // Trivia Questions are generated
            case GamePhases.TRIVIAQUESTION:
                // this should be handling the repeat code...
                indexTracker = -1;

                // Starting at -1 forces at least one draw. The loop only exits on an index not in
                // CompletedQuestionIndex, so at least one trivia question must still be unused or
                // it never ends.
                while (Player.CompletedQuestionIndex.Contains(indexTracker) || indexTracker < 0)
                { indexTracker = UnityEngine.Random.Range(0, TriviaQuestions.Count()); }

                selectedQuestion = TriviaQuestions[indexTracker];

                GenerateCurrentQuestion(indexTracker, selectedQuestion);
                GenerateTriviaButtonText();


                CurrentQuestion.FlyTo = selectedQuestion["FlyTo"].ToString();

                UpdateDialogue(NextPhase);
                NextPhase = GamePhases.TRIVIAANSWER;
                CurrentPhase = GamePhases.DIALOGUE;

                // UpdateDialogue reads NextPhase before it is overwritten with TRIVIAANSWER.
                break;
            
            case GamePhases.TRIVIAANSWER:
             
                // FlyTo works as a one-shot switch. "yes" flies to the question's country,
                // "centre" re-centres the camera, and setting it to "done" stops the move from
                // repeating on later frames.
                if (CurrentQuestion.FlyTo == "yes")
                {
                    CurrentQuestion.FlyTo = "done";
                    SelectedCountryIndex = map.GetCountryIndex(CurrentQuestion.Country);
                    SelectedCountryName = CurrentQuestion.Country;
                    FlyToCountry(SelectedCountryIndex, DefaultFlyDuration, false, false);
                    UpdateHightlighting();                                       
                }
                else if (CurrentQuestion.FlyTo == "centre")
                {
                    CentreCamera(DefaultFlyDuration);
                    CurrentQuestion.FlyTo = "done";
                }
                break;
            case GamePhases.TRIVIASUCCESS:
                // Only a correct answer marks the index as used; a failed trivia question stays in
                // the pool for later draws.
                Player.CompletedQuestionIndex.Add(CurrentQuestion.Index);

                NextPhase = GamePhases.NEXTCOUNTRY;
                CurrentPhase = GamePhases.DIALOGUE;
                UpdateDialogue(NextPhase);

                FlyToLastConquered(DefaultFlyDuration);
                //continue to NEXTCOUNTRY. You can't lose on a trivia question     

                break;

            case GamePhases.TRIVIAFAILURE:
                NextPhase = GamePhases.NEXTCOUNTRY;
                CurrentPhase = GamePhases.DIALOGUE;
                UpdateDialogue(NextPhase);
                FlyToLastConquered(DefaultFlyDuration);
                //continue to NEXTCOUNTRY. You can't lose on a trivia question     
                break;
            
            // called when a new enemy appears on the board
            case GamePhases.ENEMYAPPEAR:
               
                // select a random one not already in the enemy list
                var possibles = SelectableCountries.Except(Player.EnemyCountries).ToList();
                string enemy = possibles[UnityEngine.Random.Range(0, possibles.Count())];
                int enemyIndex = map.GetCountryIndex(enemy);
                               

                // determine if enemy should spread to near by area
                var enemyList = new List<string>();
                enemyList.Add(enemy);

                // This is a random walk of up to 4 steps from the first pick, stopping early when
                // no neighbour is left. Only the country where the walk ends is added to
                // EnemyCountries; enemyList only keeps the walk from stepping back onto countries
                // it already passed.
                for (int i = 0; i < 4; i++) // spread over 4
                {
                    var remaining = new List<string>();
                    AddSelectableCountriesToList(enemyIndex, SelectableCountries.ToList().Union(enemyList).ToList().Union(Player.EnemyCountries).ToList(), remaining);
                    
                    // break loop here and if no new options are aviailable. 
                    if (remaining.Count() < 1) { break; }
                    enemyIndex = map.GetCountryIndex(remaining[UnityEngine.Random.Range(0,remaining.Count())]);
                    enemyList.Add(map.countries[enemyIndex].name);
                }
                              

                // enemyIndex is the last step of the walk, or the first pick if the walk broke at
                // once.
                Player.EnemyCountries.Add(map.countries[enemyIndex].name);
                FlyToCountry(enemyIndex, DefaultFlyDuration, true, false);
                UpdateHightlighting();

                if (!Player.EnemyFirstAppeared)
                {
                    UpdateDialogue(GamePhases.ENEMYAPPEAR); // special one for when the dinosaur first appears
                    Player.EnemyFirstAppeared = true;
                }
                else if (EnemyReappearing == true)
                {
                    UpdateDialogue(GamePhases.ENEMYREAPPEAR); // the normal one
                }

                EnemyReappearing = true;

                // The threshold is inclusive. When EnemyCountriesToLose is 5, the fifth enemy
                // country triggers the overrun.
                if (Player.EnemyCountries.Count() >= Player.EnemyCountriesToLose)
                {
                    NextPhase = GamePhases.OVERRUN;
                    UpdateDialogue(GamePhases.OVERRUN);
                }
                else
                {
                    UpdateDialogue(GamePhases.NEXTCOUNTRY);
                    NextPhase = GamePhases.NEXTCOUNTRY;
                }

                CurrentPhase = GamePhases.DIALOGUE;

                break;

            // the enemy spreads to a nearby country
            case GamePhases.ENEMYSPREAD:

                List<String> remainingPossibleSpread = new List<String>();

                // Half-enemies are excluded as targets, and only full enemies are used as sources
                // in the loop below.
                List<String> nonPossibleCountries = Player.EnemyCountries.Union(Player.HalfEnemyCountries).ToList(); // the normal enemy countries should retain rights to get bigger, but half-enemies can't infect other countries.

                for (int i = 0; i < Player.EnemyCountries.Count; i++)
                {
                   AddSelectableCountriesToList(map.GetCountryIndex(Player.EnemyCountries[i]), nonPossibleCountries, remainingPossibleSpread);
                }

                // full conquer the infected country if possible                                    
                if (remainingPossibleSpread.Count > 0) { 
                    string spreadCountry = remainingPossibleSpread[UnityEngine.Random.Range(0, remainingPossibleSpread.Count)];
                    int spreadCountryIndex = map.GetCountryIndex(spreadCountry);
                    // should loose country to 'known enemy'
                    Player.EnemyCountries.Add(spreadCountry);

                    FlyToCountry(spreadCountryIndex, DefaultFlyDuration, true, false);

                    if (Player.EnemyCountries.Count() >= Player.EnemyCountriesToLose)
                    {
                        NextPhase = GamePhases.OVERRUN;
                        UpdateDialogue(GamePhases.OVERRUN);
                    }
                    else
                    {
                        UpdateDialogue(GamePhases.NEXTCOUNTRY);
                        NextPhase = GamePhases.NEXTCOUNTRY;
                    }
                    CurrentPhase = GamePhases.DIALOGUE;
                    UpdateHightlighting();
                }
                else  // if no country to spread to, reappear
                {
                    CurrentPhase = GamePhases.ENEMYAPPEAR;
                    // Set after the phase change so the ENEMYAPPEAR pass on the next frame skips
                    // the ENEMYREAPPEAR line; that pass sets the flag back to true.
                    EnemyReappearing = false;
                }
                break;

            // state for what happens when the enemy overruns the player
            case GamePhases.OVERRUN:

                // take ALL armies
                PlayerChangeArmies(-5);
                Camera.main.GetComponent<ScreenShake>().shakeAmount = 0.3f;
                Camera.main.GetComponent<ScreenShake>().shakeDuration = 1f;


                if (CheckForLoss())
                {
                    UpdateDialogue(GamePhases.OVERRUNLOSS);
                    NextPhase = GamePhases.GAMELOSE;
                }
                else
                {
                    UpdateDialogue(GamePhases.OVERRUNSURVIVE);
                    UpdateDialogue(GamePhases.NEXTCOUNTRY);
                    NextPhase = GamePhases.NEXTCOUNTRY;
                    // The board is cleared only when the player survives. The arrival delay below
                    // applies on both outcomes.
                    Player.EnemyCountries.Clear();
                    Player.HalfEnemyCountries.Clear();
                }

                // delay new enemy arrival by 3 countries. 
                CreateDinoDelay(false);
                CurrentPhase = GamePhases.DIALOGUE;
                UpdateUI();
                UpdateHightlighting();
                break;

            // mission text
            case GamePhases.MISSIONGENERATE:
                GeneratedMissions.Clear();

                var missionCountryLists = new Dictionary<string, List<string>>{ };

                var missionButtons = new List<GameObject> { MissionButton1, MissionButton2, MissionButton3 };
                var missionIcons = new List<GameObject> { RewardIcon1, RewardIcon2, RewardIcon3 };
                var resourceRewardsList = new List<string> { "Armies", "Intel", "Upgrades" };

                var mission = new Mission();

                // add any completed country lists to the SW mission generator, and then all of the gen countries to the held as well
                var missionTitlesHeld = new List<string>(Player.CompletedMissionNames);
                foreach(Mission m in Player.CurrentMissions) { missionTitlesHeld.Add(m.Title); }

                // Each pass adds to missionCountryLists and reads back entry h, so it must hold at
                // least h + 1 entries after the call. Names already in missionTitlesHeld (completed
                // and current missions) are passed as exclusions.
                for (int h = 0; h < 3; h++)
                {            
                    mission = new Mission();

                    SuperweaponDetails.AddRandomCountryListExcluding(missionCountryLists, missionTitlesHeld);
                    mission.Title = missionCountryLists.Keys.ElementAt(h);
                    mission.CountryList = missionCountryLists.Values.ElementAt(h);

                    missionButtons[h].GetComponentInChildren<TextMeshProUGUI>().text = mission.Title;

                    // assigns rewards. Changed to a list to avoid repeats
                    if (h == 0) { mission.Reward = "Superweapon"; }  
                    else
                    {
                        mission.Reward = resourceRewardsList[UnityEngine.Random.Range(0, resourceRewardsList.Count)];
                        resourceRewardsList.Remove(mission.Reward);
                    }
                      

                    Image missionimg = missionIcons[h].GetComponentInChildren<Image>();
                    TextMeshProUGUI missiontxt = missionimg.GetComponentInChildren<TextMeshProUGUI>();



                    if (mission.Reward == "Superweapon") {
                        mission.IconFilepath = "Icons/SuperWepIcon"; 
                        // Reward amounts: superweapon +1, armies +5, intel +5, upgrades +3. The
                        // same number is shown as "+n" on the icon.
                        mission.RewardNumber = 1;
                    }

                    else if (mission.Reward == "Armies") {
                        mission.IconFilepath = "Icons/ArmyIcon2"; 
                        mission.RewardNumber = 5;
                    }
                    
                    else if (mission.Reward == "Intel") {
                        mission.IconFilepath = "Icons/IntelIcon2"; 
                        mission.RewardNumber = 5; }

                    else if (mission.Reward == "Upgrades") {
                        mission.IconFilepath = "Icons/ChestIcon"; 
                        mission.RewardNumber = 3;
                    }

                    else { Debug.Log("Error, no reward string found"); }    

                    missionimg.sprite = Resources.Load<Sprite>(mission.IconFilepath);
                    missiontxt.text = "+" + mission.RewardNumber.ToString();


                    GeneratedMissions.Add(mission);
                }
                CurrentPhase = GamePhases.DIALOGUE; // there's remaining phasechanging to do that was there from a before the persistent mission fight
                NextPhase = GamePhases.MISSIONSELECT;
                UpdateUI();

                break;

            // superweapon - effectively a skip a few phases. We have to do some updates and resets to pretend we're just going onto the next country, but with a side conquer or two
            case GamePhases.SUPERWEAPONAIM:
                if (CountryWasClicked == true && map.countryHighlightedIndex > -1)
                {
                    AudioManager.Play("SuperweaponFire");
                    StartCoroutine(AudioManager.FadeOut("SuperweaponAim", 2.0f));


                    var grantedStates = new List<string> { };
                    // The targets are the clicked country's neighbours that are not already
                    // conquered, plus the clicked country itself.
                    AddSelectableCountriesToList(map.countryHighlightedIndex, Player.ConqueredCountries, grantedStates);

                    // have to add the highlighted they aren't auto detected as selectable
                    grantedStates.Add(map.countryHighlighted.name); 
                                      

                    Camera.main.GetComponent<ScreenShake>().shakeAmount = 0.8f;
                    Camera.main.GetComponent<ScreenShake>().shakeDuration = 3f;
                    StartCoroutine(GenerateMultiExplosion(15, map.countryHighlighted.center, 3.0f, true));


                    foreach (string country in grantedStates)
                    {
                        // The clicked country can already be conquered, so this check keeps
                        // ConqueredCountries free of duplicates and stops it scoring twice. Each
                        // newly taken country also leaves the enemy, half-enemy and hint lists.
                        if (!(Player.ConqueredCountries.Contains(country))) { 
                            int countryIndex = map.GetCountryIndex(country);
                            Player.ConqueredCountries.Add(country);
                            AquireUpgradeIcon(countryIndex);

                            //removal by hint is wiped until reconquered correctly -> unless the nuke came off the back of a hint.
                            if (Player.EnemyCountries.Contains(country)) { Player.EnemyCountries.Remove(country); }
                            if (Player.HalfEnemyCountries.Contains(country)) { Player.HalfEnemyCountries.Remove(country); }
                            if (Player.HintedCountries.ContainsKey(country)) { Player.HintedCountries.Remove(country); }
                            // After the loop this holds the last newly conquered country in
                            // grantedStates. That is the clicked one when it was not already held.
                            LastConqueredIndex = countryIndex;
                            ScoreGain(ConquerScore);
                            CheckConquerAchievements();
                            ReferenceManager.Instance.AddReferenceCountry(country);
                        }
                    }
                    ReferenceManager.Instance.RefreshLayout("world");
                    // One charge is used per shot, however many countries it takes.
                    Player.Superweapons--;



                    UpdateDialogue(GamePhases.SUPERWEAPONFIRE);
                    ScrollDialogue();

                    // set to non clickable state
                    map.showCursor = false;
                    // The custom cursor is turned off here so no second target can be picked
                    // before the phase moves on.
                    Manager.Instance.SetDefaultCursor();

                    ResetNeighbouringCountries(true);
                    AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_SUPERWEAPON);

                    if (!CheckForWin() && !RollUniquePhase())
                    {
                        NextPhase = GamePhases.NEXTCOUNTRY;
                        CurrentPhase = GamePhases.DIALOGUE;
                        UpdateDialogue(NextPhase);
                        UpdateUI();
                    }
                }

                CountryWasClicked = false;
                break;

            case GamePhases.REVOLT:

                // redraw country and loop back to the asking country state
                string revoltCountry = Player.ConqueredCountries[UnityEngine.Random.Range(0, Player.ConqueredCountries.Count)];
                while (Player.RevoltedCountries.Contains(revoltCountry) || map.GetCountryIndex(revoltCountry) == LastConqueredIndex) 
                {revoltCountry = Player.ConqueredCountries[UnityEngine.Random.Range(0, Player.ConqueredCountries.Count)]; } 

                SelectedCountryName = revoltCountry;
                SelectedCountryIndex = map.GetCountryIndex(revoltCountry);

                FlyToCountry(SelectedCountryIndex, DefaultFlyDuration, true, false);
                // This hides country name labels during the revolt so the map does not show the
                // answer.
                map.showCountryNames = false; // stop this from totally ruining the fun

                CurrentPhase = GamePhases.REVOLTANSWER;
                StartCoroutine(GenerateFires());
                AudioManager.Play("AmbienceRevolt");


                UpdateHightlighting();

                break;

            // state to handle revolt specific inputs
            case GamePhases.REVOLTANSWER:
                CountryInput(GamePhases.REVOLTANSWER);
                break;

            case GamePhases.REVOLTSUCCESS:

                StartCoroutine(AudioManager.FadeOut("AmbienceRevolt", 2.0f));
                // Adding the country to RevoltedCountries records it; a successful defence grants
                // 1 intel, and a failure costs 1 army.
                Player.RevoltedCountries.Add(SelectedCountryName);
                PlayerChangeIntel(1);
                UpdateUI();

                // Smoke objects are destroyed and the list cleared on both revolt outcomes, so
                // fires from one revolt do not carry into the next.
                foreach (GameObject smokeObj in SmokeObjects) { Destroy(smokeObj); }
                SmokeObjects.Clear();
                ResetSelectedCountry();
                UpdateHightlighting();

                FlyToLastConquered(DefaultFlyDuration);

                NextPhase = GamePhases.NEXTCOUNTRY;
                UpdateDialogue(GamePhases.NEXTCOUNTRY);
                CurrentPhase = GamePhases.DIALOGUE;

                break;
            
            case GamePhases.REVOLTFAILURE:

                StartCoroutine(AudioManager.FadeOut("AmbienceRevolt", 2.0f));

                PlayerChangeArmies(-1);
                
                foreach (GameObject smokeObj in SmokeObjects) { Destroy(smokeObj); }
                SmokeObjects.Clear();
                ResetSelectedCountry();
                UpdateHightlighting();
                ResetInputText();

                FlyToLastConquered(DefaultFlyDuration);

                if (CheckForLoss())
                {
                    NextPhase = GamePhases.GAMELOSE;
                    UpdateDialogue(GamePhases.GAMELOSE);
                }
                else
                {                   
                    NextPhase = GamePhases.NEXTCOUNTRY;
                    UpdateDialogue(GamePhases.NEXTCOUNTRY);
                }
                CurrentPhase = GamePhases.DIALOGUE;
                break;

            // there is no update function for the End game states, the game itself closes and opens a new scene instead
            case GamePhases.GAMEWIN:

                break;

            case GamePhases.GAMELOSE:

                break;

            case GamePhases.FLAGQUESTION:



                // same random (unless has flag accounted for) but without an indextracker bc no longer needed. 
                string flagCountry = Player.ConqueredCountries[UnityEngine.Random.Range(0, Player.ConqueredCountries.Count())];
                // The loop only exits once the drawn country is not in CompletedFlags and
                // Resources found a texture under "Flags/" plus its name. FLAGSUCCESS and
                // FLAGFAILURE null the texture so that the next flag question goes through this
                // loop.
                while (Player.CompletedFlags.Contains(flagCountry) || FlagDisplay.GetComponent<WavySprite>().texture == null) { 
                    flagCountry = Player.ConqueredCountries[UnityEngine.Random.Range(0, Player.ConqueredCountries.Count())];
                    FlagDisplay.GetComponent<WavySprite>().texture = Resources.Load<Texture2D>("Flags/" + flagCountry);
                }

                GenerateFlagQuestion(flagCountry);
                GenerateTriviaButtonText();

                // Flag questions always re-centre the camera once, in FLAGANSWER.
                CurrentQuestion.FlyTo = "centre";

                UpdateDialogue(NextPhase);
                NextPhase = GamePhases.FLAGANSWER;
                CurrentPhase = GamePhases.DIALOGUE;
                break;
            
            // currently the same logic as trivia questions to generate, but I can edit this later.
            case GamePhases.FLAGANSWER:
                if (CurrentQuestion.FlyTo == "centre")
                {
                    CentreCamera(DefaultFlyDuration);
                    CurrentQuestion.FlyTo = "done";
                }
                break;
            case GamePhases.FLAGSUCCESS:
                FlagDisplay.GetComponent<WavySprite>().texture = null;
                NextPhase = GamePhases.NEXTCOUNTRY;
                CurrentPhase = GamePhases.DIALOGUE;
                UpdateDialogue(NextPhase);
                FlyToLastConquered(DefaultFlyDuration);

                break;

            case GamePhases.FLAGFAILURE:
                FlagDisplay.GetComponent<WavySprite>().texture = null;
                NextPhase = GamePhases.NEXTCOUNTRY;
                CurrentPhase = GamePhases.DIALOGUE;
                UpdateDialogue(NextPhase);
                FlyToLastConquered(DefaultFlyDuration);
                break;

            
            case GamePhases.CAPITALQUESTION:
                var remainingCapList = new List<string>(Player.ConqueredCountries.Except(Player.CompletedCapitalCountries));
                // The country just conquered is never asked about. remainingCapList must still
                // hold at least one country or the Range index throws.
                remainingCapList.Remove(map.GetCountry(LastConqueredIndex).name);


                string capCountry = remainingCapList[UnityEngine.Random.Range(0, remainingCapList.Count)];
                                

                GenerateCapitalQuestion(capCountry);
                GenerateTriviaButtonText();

                SelectedCapitalsCountry = capCountry;
                SelectedCountryName = capCountry;
                SelectedCountryIndex = map.GetCountryIndex(capCountry);

                UpdateDialogue(NextPhase);
                NextPhase = GamePhases.CAPITALANSWER;
                CurrentPhase = GamePhases.DIALOGUE;
                break;

            // currently the same logic as trivia questions to generate, but I can edit this later.
            case GamePhases.CAPITALANSWER:
                if (CurrentQuestion.FlyTo == "start")
                {
                    FlyToCountry(SelectedCountryIndex, DefaultFlyDuration, true, false);
                    UpdateHightlighting();
                    CurrentQuestion.FlyTo = "done";
                }
                break;

            case GamePhases.CAPITALSUCCESS:
                
                NextPhase = GamePhases.NEXTCOUNTRY;
                CurrentPhase = GamePhases.DIALOGUE;
                UpdateDialogue(NextPhase);

                // As part of the revamping these questions are no longer repeatable until resetting. 
                Player.CompletedCapitalCountries.Add(CurrentQuestion.Country);

                FlyToLastConquered(DefaultFlyDuration);

                break;

            case GamePhases.CAPITALFAILURE:


                NextPhase = GamePhases.NEXTCOUNTRY;
                CurrentPhase = GamePhases.DIALOGUE;
                UpdateDialogue(NextPhase);
                FlyToLastConquered(DefaultFlyDuration);

                break;

            // the state where the player gets to choose a gift away from everything else. the functions its calling are in UI manager
            case GamePhases.UPGRADES:

                break;

            // the state where the player gets asked for troops for a hinted country
            case GamePhases.ASKARMY:

                if (map.countryHighlightedIndex > -1)
                {
                    // Enemy and half-enemy countries show one blocking icon and hinted countries
                    // show the other, each at the mouse position. Clearing the click keeps it from
                    // also starting a question on this frame.
                    if (Player.EnemyCountries.Contains(map.countryHighlighted.name) || Player.HalfEnemyCountries.Contains(map.countryHighlighted.name)) // going to be hidden/false most of the time, but just to guarantee no bugs/false-logged clicks
                    {                       
                        CantConquerThis.SetActive(true);
                        CantConquerThis_AskArmy.SetActive(false);
                        CantConquerThis.transform.position = Input.mousePosition;
                        CountryWasClicked = false; // don't want to open the panel to then have it immediately closed.
                    }
                    else if (Player.HintedCountries.Keys.Contains(map.countryHighlighted.name))
                    {
                        // Really cool effect if you click nthe country and then try to conquer. Doesn't involve ANY logic in game other than for fun, so optional. 
                        CantConquerThis_AskArmy.SetActive(true);
                        CantConquerThis.SetActive(false);
                        CantConquerThis_AskArmy.transform.position = Input.mousePosition;
                        CountryWasClicked = false;
                    }
                    else if (CountryWasClicked)
                    {
                        CurrentPhase = GamePhases.ASKARMYQUESTION;
                        UpdateDialogue(GamePhases.ASKARMYQUESTION);
                        ScrollDialogue();
                        CraigProcessNextQuestion(map.countryHighlighted.name);
                        UpdateUI();
                        UpdateHightlighting();
                        DisableCantConquerIcon();
                    }
                    else
                    {
                        DisableCantConquerIcon();
                    }
                }

                else { DisableCantConquerIcon(); }
                CountryWasClicked = false;
                break;

            
            case GamePhases.ASKARMYCORRECT:
                // The first frame only starts the flight back. Later frames wait until the camera
                // has stopped before rolling a special phase.
                if (AskArmyPause)
                {
                    FlyToLastConquered(DefaultFlyDuration);
                    AskArmyPause = false;
                }
                else if (!map.isFlying)
                {            
                    if (!RollUniquePhase())
                    {                                     
                        UpdateDialogue(GamePhases.NEXTCOUNTRY);
                        NextPhase = GamePhases.NEXTCOUNTRY;
                    }
                    else { 
                        // cleanup on answers that might have been compromised by ask army minigame. 
                        for (int i = 0; i < 4; i++)
                        {
                            ChangeButtonDisabledColor(i, ButtonDisabledDefaultColor);
                        }
                    }
                    CurrentPhase = GamePhases.DIALOGUE;
                }
                break;

            case GamePhases.CRAIGSTART:

                if (map.countryHighlightedIndex > -1)
                {                    
                    if (Player.EnemyCountries.Contains(map.countryHighlighted.name) || Player.HalfEnemyCountries.Contains(map.countryHighlighted.name)) // going to be hidden/false most of the time, but just to guarantee no bugs/false-logged clicks
                    {
                        CantConquerThis.SetActive(true);                        
                        CantConquerThis.transform.position = Input.mousePosition;

                        CountryWasClicked = false; // don't want to open the panel to then have it immediately closed.
                    }                    
                    else if (CountryWasClicked)
                    {
                        CurrentPhase = GamePhases.CRAIGMAINPHASE;

                        UpdateDialogue(GamePhases.CRAIGFIRST);
                        ScrollDialogue();

                        CraigTimer = Player.TotalCraigTime;
                        BlitzAchievementCounter = 0;

                        BlitzCraigTimerObj.SetActive(true);
                        AudioManager.Play("TimerTicking");

                        // Only starting from CRAIGSTART uses up a timed run; CRAIGPAUSE restarts
                        // the timer without decrementing BlitzCraigs.
                        Player.BlitzCraigs--;
                        
                        CraigProcessNextQuestion(map.countryHighlighted.name);
                        UpdateUI();
                        UpdateHightlighting();

                        CantConquerThis.SetActive(false);
                    }
                    else
                    {
                        CantConquerThis.SetActive(false);
                    }
                }

                else { CantConquerThis.SetActive(false); }
                CountryWasClicked = false;
                break;

            
            case GamePhases.CRAIGPAUSE:
                if (map.countryHighlightedIndex > -1 && CountryWasClicked)
                {

                    CurrentPhase = GamePhases.CRAIGMAINPHASE;

                    UpdateDialogue(GamePhases.CRAIGFIRST);
                    ScrollDialogue();

                    CraigTimer = Player.TotalCraigTime;
                    BlitzAchievementCounter = 0;
                    // Resuming from a pause also resets the run count, which CRAIGSTART does not.
                    BlitzGameRunCount = 0;
                    BlitzCraigTimerObj.SetActive(true);
                    AudioManager.Play("TimerTicking");
                                        
                    CraigProcessNextQuestion(map.countryHighlighted.name);
                    UpdateUI();
                    UpdateHightlighting();
                }
                CountryWasClicked = false;
                break;

            // global
            case GamePhases.CRAIGMAINPHASE:

                CraigTimer -= Time.deltaTime;

                // The cast truncates toward zero and the +1 makes the display count down to 1
                // rather than 0. For example, 4.3 seconds shows "5" and 0.2 shows "1". The frame
                // that reaches zero or below goes into the branch below.
                BlitzCraigTimerText.text = ((int)CraigTimer + 1).ToString();
                BlitzCraigTimerText_Flag.text = ((int)CraigTimer + 1).ToString();


                if (CraigTimer <= 0)
                {
                    BlitzCraigTimerObj.SetActive(false);
                    AnimationManager.QuestionsActive(false);
                    // Answer buttons are disabled at once so no answer can be given after time
                    // runs out.
                    foreach (GameObject but in AnswerButtonList) { but.GetComponent<Button>().interactable = false; }
                    AudioManager.Stop("TimerTicking");

                    ResetSelectedCountry();


                    // In a normal game the timeout just returns to NEXTCOUNTRY. In a blitz game it
                    // ends the game.
                    if (!Player.BlitzGame)
                    {
                        CurrentPhase = GamePhases.DIALOGUE;
                        NextPhase = GamePhases.NEXTCOUNTRY;
                        UpdateDialogue(GamePhases.CRAIGEND);
                        if (CheckMissionSuccess()) { UpdateDialogue(GamePhases.MISSIONDONE); }
                        UpdateDialogue(GamePhases.NEXTCOUNTRY);
                        ScrollDialogue();
                        FlyToLastConquered(1.0f);

                        ResetNeighbouringCountries(true);
                        
                    }
                    else
                    {
                        Player.GameOver = true;
                        CurrentPhase = GamePhases.DIALOGUE;                        
                        NextPhase = GamePhases.GAMELOSE;
                        UpdateDialogue(GamePhases.GAMELOSE);
                        ScrollDialogue();
                    }
                    
                    UpdateUI();
                }

                
                break;
        }

        // Modifies the functionality of the global back button (handled in Manager.cs) in the GameScene scene to allow returning to the previous phase in the game.
        // Standard functionality means this will take heavy modification. Currently most states are globally handled with the intent with first completed dialogue state returns to the generate.                                                                                                                          
        if (BackButtonClicked && isActiveAndEnabled)
        {
            StartCoroutine(ResetBackButtonClicked());      
        }


        // MusicCheckAndPlay runs on every frame that the timer is at or below zero.
        if (MusicTimer > 0) { MusicTimer -= Time.deltaTime; } else { MusicCheckAndPlay(); }

        // fixing why the player doesn't retain control after moving the camera, and I don't know why. 
        if (!map.isFlying && !map.allowUserDrag)
        {
            map.allowUserDrag = true;
            map.SetupViewport();
        }
    }
}
