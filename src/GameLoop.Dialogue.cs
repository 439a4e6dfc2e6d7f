/*
 * Drives the dialogue side of the game loop: choosing which special event follows a turn, building
 * the queued lines the character box shows, and updating the map after a country is conquered.
 * RollUniquePhase and the other callers push lines through UpdateDialogue into AddDialogueLine,
 * which fills three parallel lists kept index-aligned: CurrentDialogue for text, IconQueue for the
 * speaker sprite and DialogueSoundQueue for the sound. ScrollDialogue and ForcePlayCurrentDialogue
 * then show entry 0 of those lists, and ClearDialogue empties all three together. Conquest
 * handling adds the country to the player's lists, removes any upgrade icon and then rebuilds the
 * selectable neighbours a frame later; GenerateUpgrades places and draws those icons.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using WorldMapStrategyKit;

public partial class GameLoop : MonoBehaviour{

    /// <summary>
    /// Checks possible events in a fixed priority order and commits to the first that passes. It
    /// returns true when it has set CurrentPhase to DIALOGUE with a NextPhase to follow, and false
    /// when play carries on without a new phase, even if lines were queued. Each roll that ends on
    /// trivia or no event raises the enemy modifier by 0.1, and each roll that picks no trivia
    /// raises the trivia modifier by 0.3. This makes a skipped event more likely on later rolls.
    /// </summary>
    bool RollUniquePhase()
    {
        
        // Grows with the share of the map conquered, from 0.15 up to 0.40. For example, 40 of 200
        // countries gives 0.15 + 0.25 * 40 / 200 = 0.20. The multiply happens before the divide,
        // so this is float division.
        float EnemyReappearChance = (0.15f + 0.25f * Player.ConqueredCountries.Count / map.countries.Length);
        if (Player.Hardcore) { EnemyReappearChance += 0.1f; }
        float SpyGirlChance = 0.05f;                
        float TriviaChance = 0.35f + Player.TriviaChanceBonus;
        float FlagQuestionChance = 0.25f + Player.CapitalFlagChanceBonus;
        float CapitalQuestionChance = 0.3f + Player.CapitalFlagChanceBonus;     

        // A modifier of -1 can never be reached by a roll in the 0 to 1 range, so the first enemy
        // appearance is disabled along with any spread.
        if (Player.NoDino) { EnemyReappearChance = 0f; Player.EnemyChanceModifier = -1f; }
        if (Player.FlagMode || Player.CapitalMode) { SpyGirlChance = 0f; }
        // The countdown drops on every roll, before any event is checked, so events that return
        // early still shorten it.
        if (Player.EnemyReturnCountdown > 0) { Player.EnemyReturnCountdown--; }

        // A finished mission takes priority over every other event. It only queues the reward line
        // and returns false, so no new phase starts.
        if (CheckMissionSuccess())
        {
            UpdateDialogue(GamePhases.MISSIONDONE);
            return false;
        }
        // A new mission is offered only when the player has passed the conquest threshold, has no
        // active mission, has at most 3 plus the bonus count completed, is not in a continent game
        // and has fewer than 150 countries.
        if(Player.ConqueredCountries.Count > MissionConquersRequired && Player.CurrentMissions.Count <= 0 && Player.CompletedMissionNames.Count <= (3 + Player.BonusMissionCount) && !Player.IsContinentGame && Player.ConqueredCountries.Count() < 150)
        {
            // The first mission ever offered gets an extra introduction line. The tutorial is
            // shown once per saved progress, and the extra line is scrolled past first so the
            // tutorial opens over the selection line.
            if (Player.CurrentMissions.Count <= 0 && Player.CompletedMissionNames.Count <= 0)
            {
                UpdateDialogue(GamePhases.MISSIONFIRST);
                if (!Manager.PlayerProgress.MissionTutFlag)
                {
                    ScrollDialogue();
                    TutorialManager.DisplayTutorial("Missions");
                    Manager.PlayerProgress.MissionTutFlag = true;
                }                
            }
            UpdateDialogue(GamePhases.MISSIONSELECT);
            NextPhase = GamePhases.MISSIONGENERATE;
            CurrentPhase = GamePhases.DIALOGUE;
            return true;
        }
        // One-time introductions. Setting the flag before queuing the line means they never
        // repeat.
        if(Player.HasMetCraig == false && Player.BlitzCraigs > 0)
        {
            Player.HasMetCraig = true;
            UpdateDialogue(GamePhases.CRAIGMEET);
            return false;
        }
        if(Player.HasEncounteredUpgrade == false && Player.UpgradesAvailable > 0)
        {
            Player.HasEncounteredUpgrade = true;
            UpdateDialogue(GamePhases.UPGRADESFIRST);
            return false;
        }
        // The enemy first appears only when none of its countries exist, the accumulated enemy
        // modifier passes the roll and the return countdown has run out. The modifier resets to 0
        // afterwards, so the buildup starts again.
        if (Player.EnemyCountries.Count == 0 && (UnityEngine.Random.Range(0f, 1f) <= Player.EnemyChanceModifier) && Player.EnemyReturnCountdown <= 0 && CanDinoAppear())
        {
            NextPhase = GamePhases.ENEMYAPPEAR;
            CurrentPhase = GamePhases.DIALOGUE;
            UpdateDialogue(GamePhases.ENEMYNOTICED);
            Player.EnemyChanceModifier = 0f; 
            Player.TriviaChanceModifier += 0.3f;
            return true;
        }
        // Once enemy countries exist, spreading uses the per-roll chance computed above, not the
        // accumulated modifier.
        if (Player.EnemyCountries.Count > 0 && UnityEngine.Random.Range(0f, 1f) <= EnemyReappearChance && CanDinoAppear())
        {
            NextPhase = GamePhases.ENEMYSPREAD;
            CurrentPhase = GamePhases.DIALOGUE;
            UpdateDialogue(NextPhase);
            Player.TriviaChanceModifier += 0.3f;
            return true;
        }         
        // A revolt needs more than 10 conquered countries and at least one conquered country that
        // has not already revolted. Flag and capital modes set its chance to zero.
        if (Player.RevoltedCountries.Count != Player.ConqueredCountries.Count && UnityEngine.Random.Range(0f, 1f) <= SpyGirlChance && Player.ConqueredCountries.Count > 10)
        {
            NextPhase = GamePhases.REVOLT;
            CurrentPhase = GamePhases.DIALOGUE;
            UpdateDialogue(GamePhases.REVOLT);
            Player.EnemyChanceModifier += 0.1f;
            Player.TriviaChanceModifier += 0.3f;
            return true;
        }
		// The question pool must not be used up. For example, the base 0.35 plus a modifier of 0.6
		// after two misses gives a 0.95 chance. Flag and capital questions are rolled separately
		// and in that order, each needing more than 5 conquests, so the capital chance only
		// applies when the flag roll fails.
		if (UnityEngine.Random.Range(0f, 1f) <= TriviaChance + Player.TriviaChanceModifier && Player.CompletedQuestionIndex.Count() < TriviaQuestions.Count())
		{			
            if (UnityEngine.Random.Range(0f, 1f) <= FlagQuestionChance && Player.ConqueredCountries.Count() > 5)
            {
                NextPhase = GamePhases.FLAGQUESTION;
            }
            else if(UnityEngine.Random.Range(0f, 1f) <= CapitalQuestionChance && Player.ConqueredCountries.Count() > 5)
            {
                NextPhase = GamePhases.CAPITALQUESTION;
            }
			else
			{
				NextPhase = GamePhases.TRIVIAQUESTION;
			}
			
			CurrentPhase = GamePhases.DIALOGUE;
			// Choosing any question resets the trivia buildup. The question's own lines are not
			// queued here.
			Player.TriviaChanceModifier = 0f;
			Player.EnemyChanceModifier += 0.1f;
			return true;
		}
        Player.TriviaChanceModifier += 0.3f;
        Player.EnemyChanceModifier += 0.1f;
        return false;
    }

    /// <summary>
    /// Swaps the first typed character for the uppercase first letter of the answer, which is the
    /// capital name in capital mode. InputText and the answer must both be non-empty, or indexing
    /// [0] throws.
    /// </summary>
    void GrantFirstLetter()
    {

        System.Text.StringBuilder NewInput = new System.Text.StringBuilder();


        string CountryToUppercasify; 

        if (Player.CapitalMode) { CountryToUppercasify = GetCapitalFromCountryName(SelectedCountryName); } else { CountryToUppercasify = SelectedCountryName; }

        NewInput.Append(InputText);
        // Restricting Replace to start index 0 with count 1 changes only the first character, even
        // if the same character appears later in the text.
        NewInput.Replace(NewInput[0], Char.ToUpper(CountryToUppercasify[0]), 0, 1);
        InputText = NewInput.ToString();

        UpdateUI();
        UpdateDisplayedText();
    }

    /// <summary>
    /// Moves to the next queued line. Entries at index 1 are read before index 0 is removed from
    /// each list, so the sound and icon that play belong to the line now shown. With only one line
    /// queued, nothing advances.
    /// </summary>
    public void ScrollDialogue()
    {
        DialogueBoxText.GetComponent<TypewriterScroll>().ResetMessage();
        if (CurrentDialogue.Count() > 1)
        {
            CurrentDialogue.RemoveAt(0);
            DialogueBoxText.text = string.Empty;
            DialogueBoxText.GetComponent<TypewriterScroll>().TextToScroll = CurrentDialogue[0];
            // A sound name is played as a random pick when it names a group, and directly when it
            // is a single non-empty name. An empty entry means silence, either because no audio
            // was given or because its chance roll failed.
            if (AudioManager.CheckIfSoundGroup(DialogueSoundQueue[1])) { AudioManager.PlayRandomSoundFromGroup(DialogueSoundQueue[1]); }
            else if (DialogueSoundQueue[1].Count() > 0) { AudioManager.Play(DialogueSoundQueue[1]); }
            DialogueSoundQueue.RemoveAt(0);
            // ChangeIcon must run before IconQueue loses its first entry, because it compares
            // entries 0 and 1 to decide whether the speaker changed.
            ChangeIcon(IconQueue[1], false);
            IconQueue.RemoveAt(0);
            // On the last line the continue arrow hides and typing is enabled. An empty last line,
            // such as the one NEXTCOUNTRY queues, hides the dialogue box completely.
            if (CurrentDialogue.Count() == 1)
            {
                DialogueArrow.enabled = false;
                TextInput.SetActive(true);

                if (CurrentDialogue[0] == string.Empty) { DialogueManager.SetActive(false); }
                else { DialogueManager.SetActive(true); }
            }
            else { DialogueManager.SetActive(true); }

            // Two lines left while heading to NEXTCOUNTRY means the next-country line plus its
            // empty closing line are what remain, so the question UI is turned off.
            if (NextPhase == GamePhases.NEXTCOUNTRY && CurrentDialogue.Count == 2) { AnimationManager.QuestionsActive(false); }
        }
    }

    /// <summary>
    /// Shows entry 0 again without removing anything, forcing the speaker style, for when the box
    /// needs to be redrawn at its current line. All three lists need at least one entry.
    /// </summary>
    void ForcePlayCurrentDialogue()
    {
        DialogueBoxText.text = string.Empty;
        DialogueBoxText.GetComponent<TypewriterScroll>().TextToScroll = CurrentDialogue[0];
        if (AudioManager.CheckIfSoundGroup(DialogueSoundQueue[0])) { AudioManager.PlayRandomSoundFromGroup(DialogueSoundQueue[0]); }
        else if (DialogueSoundQueue[0].Count() > 0) { AudioManager.Play(DialogueSoundQueue[0]); }
        ChangeIcon(IconQueue[0], true);
        if (CurrentDialogue.Count() == 1)
        {
            DialogueArrow.enabled = false;
            TextInput.SetActive(true);
        }
    }

    /// <summary>
    /// Loads the first queued line into the typewriter and forces the EvilIcon speaker style. No
    /// sound is played.
    /// </summary>
    void IconTextUpdateOnStart()
    {
        DialogueBoxText.GetComponent<TypewriterScroll>().TextToScroll = CurrentDialogue[0];
        ChangeIcon(EvilIcon, true);
    }

    
    /// <summary>
    /// Records a conquest and refreshes map state. ExcludeBlitzCraigProgression picks a heavier
    /// multi-explosion with screen shake and leaves the BlitzCraigs countdown untouched. The normal
    /// path counts the conquest toward the next BlitzCraig.
    /// </summary>
    void ProcessConquerSuccess(bool ExcludeBlitzCraigProgression)
    {
        Player.ConqueredCountries.Add(SelectedCountryName);
        SelectableCountries.Remove(SelectedCountryName);
        // Runs while SelectedCountryIndex still points at the conquered country.
        // ResetSelectedCountry below clears the selection, which is also why LastConqueredIndex is
        // copied first.
        AquireUpgradeIcon(SelectedCountryIndex);
        if (Player.EnemyCountries.Contains(SelectedCountryName)) { Player.EnemyCountries.Remove(SelectedCountryName); }
        if (Player.HalfEnemyCountries.Contains(SelectedCountryName)) { Player.HalfEnemyCountries.Remove(SelectedCountryName); }
        if (Player.HintedCountries.ContainsKey(SelectedCountryName)) { Player.HintedCountries.Remove(SelectedCountryName); }

        if (ExcludeBlitzCraigProgression == false)
        {
            StartCoroutine(AddCircleExplosion(0f, map.countries[SelectedCountryIndex].center, SelectedColor));
            AudioManager.Play("ConquerCountry");
            // With ConquestsRequiredForCraig at 10, the tenth regular conquest brings the
            // countdown to 0, awards one BlitzCraig and resets the countdown to 10.
            Player.CraigCountdown = Player.CraigCountdown - 1;
            if (Player.CraigCountdown <= 0)
            {
                Player.BlitzCraigs += 1;
                Player.CraigCountdown = Player.ConquestsRequiredForCraig;
            }
        }
        else { StartCoroutine(GenerateMultiExplosion(2, map.countries[SelectedCountryIndex].center, 1f, false));
            Camera.main.GetComponent<ScreenShake>().shakeAmount = 0.5f;
            Camera.main.GetComponent<ScreenShake>().shakeDuration = 1f;
            AudioManager.PlayRandomSoundFromGroup("Explosions"); }


        ReferenceManager.Instance.AddReferenceCountry(SelectedCountryName);
        ReferenceManager.Instance.RefreshLayout(map.countries[SelectedCountryIndex].continent);
        LastConqueredIndex = SelectedCountryIndex;
        ResetSelectedCountry();
        // The conquered country is already in ConqueredCountries, so the coroutine's neighbour
        // pass starts from it.
        StartCoroutine(UpdateNeiboursAndHighlights());
        ScoreGain(ConquerScore);
        CheckConquerAchievements();
    }

    /// <summary>
    /// Splits neighbour and highlight updates over separate frames, with the neighbour list built
    /// before highlighting reads it.
    /// </summary>
    IEnumerator UpdateNeiboursAndHighlights()
    {
        yield return null;
        UpdateNeighbouringCountries();
        yield return null;
        UpdateHightlighting();
    }

    /// <summary>
    /// If the country holds an upgrade, it is cleared from the map flag and the saved list, and one
    /// upgrade is made available. The overlay child is found by country name, which matches how
    /// GenerateUpgrades names its icons.
    /// </summary>
    void AquireUpgradeIcon(int index)
    {
        Country country = map.countries[index];

        if (country.upgrade)
        {
            country.upgrade = false;
            Player.UpgradeBonusCountries.Remove(country.name);
            Player.UpgradesAvailable++;
            Destroy(IconOverlayLayer.transform.FindChild(country.name).gameObject);
        }
    }

    /// <summary>
    /// Appends the lines for a phase without clearing what is already queued. Phases with no case
    /// add nothing. A float after a sound name is the chance that sound plays, so 0.4 gives silence
    /// 60 percent of the time.
    /// </summary>
    void UpdateDialogue(GamePhases dialoguePhase)
    {
        switch (dialoguePhase)
        {            
            case GamePhases.PREAMBLE:
                AddDialogueLine(EvilIcon, DialogueLines.PreambleA);
                if (!Player.BlitzGame) { AddDialogueLine(EvilIcon, DialogueLines.PreambleB, "Fuhrer_WhereIsThat"); }        
                break;

            case GamePhases.CONTINUEGAME:
                AddDialogueLine(EvilIcon, DialogueLines.ContinueGame);
                break;

            case GamePhases.NEXTCOUNTRY:                
                AddDialogueLine(EvilIcon, DialogueLines.NextCountry, "FuhrerNeutral", 0.2f);
                // This empty closing line makes ScrollDialogue hide the box once the next-country
                // line is passed.
                AddDialogueLine(EvilIcon, string.Empty);
                break;

            case GamePhases.TYPOENTERED:
                AddDialogueLine(EvilIcon, DialogueLines.TypoEntered);
                break;

            case GamePhases.SUCCESS:
                AddDialogueLine(EvilIcon, DialogueLines.Success, "FuhrerCorrect", 0.4f);
                break;       

            case GamePhases.FAILURE:
                AddDialogueLine(EvilIcon, DialogueLines.FailureA, "FuhrerIncorrect", 0.4f);
                break;
            
            case GamePhases.TRIVIAQUESTION:
                AddDialogueLine(SpyIcon, DialogueLines.AskTrivia, "SpyCommander", 0.4f);
                AddDialogueLine(SpyIcon, CurrentQuestion.QuestionText);
                break;

			case GamePhases.TRIVIASUCCESS:
				AddDialogueLine(SpyIcon, CurrentQuestion.SuccessText, "SpyCorrect", 0.4f);
				break;

			case GamePhases.TRIVIAFAILURE:
				AddDialogueLine(SpyIcon, DialogueLines.TriviaFailure, "SpyIncorrect", 0.4f);
				break;

            case GamePhases.ENEMYNOTICED:
                AddDialogueLine(SpyIcon, DialogueLines.EnemyNoticed, "Spy_StrangeReports");
                break;

            case GamePhases.ENEMYAPPEAR:
                AddDialogueLine(EnemyIcon, DialogueLines.EnemyAppearA, "DinoRoars");
                AddDialogueLine(EvilIcon, DialogueLines.EnemyAppearB, "Fuhrer_ItsDinoDictator");
                break;

            case GamePhases.ENEMYSPREAD:
                AddDialogueLine(EnemyIcon, DialogueLines.EnemySpread, "DinoRoars");
                break;

            case GamePhases.ENEMYTAUNT:
                AddDialogueLine(EnemyIcon, DialogueLines.EnemyTaunt, "DinoRoars");
                break;             

            case GamePhases.ENEMYQUESTION:
                AddDialogueLine(EvilIcon, DialogueLines.EnemyQuestion, "Fuhrer_FineWork");
                AddDialogueLine(SpyIcon, CurrentQuestion.QuestionText);
                break;

            case GamePhases.ENEMYQUESTIONREVISIT:
                AddDialogueLine(EvilIcon, DialogueLines.EnemyQuestionRevisit, "Fuhrer_KnowGeography", 0.5f);
                AddDialogueLine(SpyIcon, CurrentQuestion.QuestionText);
                break;

            case GamePhases.ENEMYFAILURE:
                AddDialogueLine(EnemyIcon, DialogueLines.EnemyFightFailure, "DinoRoars");
                break;

            case GamePhases.ENEMYOVERFAILURE:
                AddDialogueLine(EvilIcon, DialogueLines.EnemyOverFailure);
                AddDialogueLine(SpyIcon, CurrentQuestion.SuccessText);
                break;

            case GamePhases.ENEMYQUESTIONSUCCESS:
                AddDialogueLine(SpyIcon, CurrentQuestion.SuccessText);
                AddDialogueLine(EnemyIcon, DialogueLines.EnemyFightSuccessB, "DinoRoars");
                break;

            case GamePhases.ENEMYQUESTIONFAILURE:
                AddDialogueLine(EnemyIcon, DialogueLines.EnemyFightFailure, "DinoRoars");
                break;

            case GamePhases.ENEMYREAPPEAR:
                AddDialogueLine(EnemyIcon, DialogueLines.EnemyReappear, "DinoRoars");
                break;

            case GamePhases.MISSIONFIRST:
                AddDialogueLine(EvilIcon, DialogueLines.MissionFirst);
                break;

            case GamePhases.MISSIONSELECT:
                AddDialogueLine(EvilIcon, DialogueLines.MissionSelect, "Fuhrer_Mission");
                break;

            case GamePhases.MISSIONCONFIRMED:
                AddDialogueLine(EvilIcon, DialogueLines.MissionConfirm);
                break;

            case GamePhases.MISSIONDONE:
                // The reward value is joined into the text as it stands, not picked from a list of
                // lines.
                AddDialogueLine(EvilIcon, "Bravo! We have completed a mission and gained " + MissionCompleteReward + "!", "FuhrerHaha");
                break;

            case GamePhases.SUPERWEAPONAIM:
                AddDialogueLine(EvilIcon, DialogueLines.SuperWeaponAim, "Fuhrer_SuperwepReady");
                break;

            case GamePhases.SUPERWEAPONFIRE:
                AddDialogueLine(EvilIcon, DialogueLines.SuperWeaponFire, "FuhrerHaha");
                break;

            case GamePhases.GAMEWIN:
                AddDialogueLine(EvilIcon, DialogueLines.GameWin, "Fuhrer_ThatDidIt");
                break;

            case GamePhases.GAMELOSE:
                AddDialogueLine(EvilIcon, DialogueLines.GameLoss, "Fuhrer_Fool");
                break;

            case GamePhases.OVERRUN:
                AddDialogueLine(EvilIcon, DialogueLines.Overrun);
                AddDialogueLine(EnemyIcon, DialogueLines.OverrunB, "DinoRoars");
                break;

            case GamePhases.OVERRUNLOSS:
                AddDialogueLine(SpyIcon, DialogueLines.OverrunLoss);
                break;

            case GamePhases.OVERRUNSURVIVE:
                AddDialogueLine(EvilIcon, DialogueLines.OverrunSurvive);
                AddDialogueLine(SpyIcon, DialogueLines.OverrunSurviveB);
                break;

            case GamePhases.REVOLT:
                AddDialogueLine(SpyIcon, DialogueLines.Revolt, "Spy_Revolt", 0.6f);
                break;

            case GamePhases.REVOLTSUCCESS:
                AddDialogueLine(SpyIcon, DialogueLines.RevoltSuccess, "SpyCorrect", 0.4f);
                break;

            case GamePhases.REVOLTFAILURE:
                AddDialogueLine(SpyIcon, DialogueLines.RevoltFailure, "SpyIncorrect", 0.4f);
                break;

            case GamePhases.FLAGQUESTION:
                AddDialogueLine(SpyIcon, DialogueLines.FlagQuestionA, "Spy_AngryMob", 0.4f);
                AddDialogueLine(SpyIcon, DialogueLines.FlagQuestionB);
                break;

            case GamePhases.FLAGSUCCESS:
                AddDialogueLine(SpyIcon, DialogueLines.FlagSuccess, "SpyCorrect", 0.4f);
                break;

            case GamePhases.FLAGFAILURE:
                AddDialogueLine(SpyIcon, DialogueLines.FlagFailure, "SpyIncorrect", 0.4f);
                break;

            case GamePhases.CAPITALQUESTION:
                AddDialogueLine(CraigIcon, DialogueLines.CapitalQuestionA, "CraigReady", 0.4f);
                AddDialogueLine(CraigIcon, "What is the capital of " + SelectedCapitalsCountry + "?");
                break;

            case GamePhases.CAPITALSUCCESS:
                AddDialogueLine(CraigIcon, DialogueLines.CapitalSuccess, "CraigCorrect", 0.4f);
                break;

            case GamePhases.CAPITALFAILURE:
                AddDialogueLine(CraigIcon, DialogueLines.CapitalFailure, "CraigIncorrect", 0.4f);
                break;

            case GamePhases.UPGRADES:
                AddDialogueLine(SpyIcon, DialogueLines.Upgrades);
                break;

            case GamePhases.UPGRADESCHOSEN:
                // Picks one closing phrase at random. The int overload of Random.Range excludes
                // its maximum, so every index is valid while the list is non-empty.
                AddDialogueLine(SpyIcon, "You have gained " + SelectedUpgradeDescription + " " + DialogueLines.UpgradesChosen[UnityEngine.Random.Range(0, DialogueLines.UpgradesChosen.Count)]);
                break;

            case GamePhases.UPGRADESFIRST:
                AddDialogueLine(SpyIcon, DialogueLines.UpgradesReady, "Spy_Upgrade");
                break;

            case GamePhases.CRAIGMEET:
                AddDialogueLine(EvilIcon, DialogueLines.IntroduceCraigA, "Fuhrer_GoodNews");
                AddDialogueLine(CraigIcon, DialogueLines.IntroduceCraigB, "Craig_NotQuite");
                break;

            case GamePhases.CRAIGSTART:
                // In capital mode, every lowercase "country" in the line set is rewritten before
                // one line is picked.
                if(Player.CapitalMode) { AddDialogueLine(CraigIcon, ReplaceCountryWordWithCapital(DialogueLines.CraigLaunch), "CraigReady"); }
                else { AddDialogueLine(CraigIcon, DialogueLines.CraigLaunch, "CraigReady"); }                
                break;

            case GamePhases.CRAIGFIRST:
                if (Player.CapitalMode) { AddDialogueLine(CraigIcon, ReplaceCountryWordWithCapital(DialogueLines.CraigFirst)); }
                else { AddDialogueLine(CraigIcon, DialogueLines.CraigFirst);}                
                break;

            case GamePhases.CRAIGCORRECT:
                if (Player.CapitalMode) { AddDialogueLine(CraigIcon, ReplaceCountryWordWithCapital(DialogueLines.CraigCorrect), "CraigCorrect", 0.4f); }
                else { AddDialogueLine(CraigIcon, DialogueLines.CraigCorrect, "CraigCorrect", 0.4f); }
                break;

            case GamePhases.CRAIGWRONG:
                AddDialogueLine(CraigIcon, DialogueLines.CraigIncorrect, "CraigIncorrect", 0.4f);
                break;

            case GamePhases.CRAIGPAUSE:
                AddDialogueLine(CraigIcon, DialogueLines.CraigPause, "CraigPhew", 0.4f);
                break;

            case GamePhases.CRAIGEND:
                AddDialogueLine(CraigIcon, DialogueLines.CraigComplete, "CraigPhew", 0.4f);
                break;

            case GamePhases.ASKARMY:
                AddDialogueLine(CraigIcon, DialogueLines.AskArmy, "CraigReady", 0.4f);
                break;

            case GamePhases.ASKARMYQUESTION:
                AddDialogueLine(CraigIcon, DialogueLines.AskArmyQuestion);
                break;

            case GamePhases.ASKARMYCORRECT:
                AddDialogueLine(CraigIcon, DialogueLines.AskArmyCorrect, "CraigPhew", 0.4f);
                break;

            case GamePhases.ASKARMYFAILURE:
                AddDialogueLine(CraigIcon, DialogueLines.AskArmyFailure, "CraigIncorrect", 0.4f);
                break;

        }       
    }

    /// <summary>
    /// Picks one line from the list at random, so the list must not be empty. Each call adds
    /// exactly one entry to all three queues, which keeps them aligned by index.
    /// </summary>
    void AddDialogueLine(Sprite icon, List<string> lines, string audio = "", float audioChance = 1f)
    {
        IconQueue.Add(icon);
        CurrentDialogue.Add(lines[UnityEngine.Random.Range(0, lines.Count)]);
        // Random.value lies in 0 to 1 inclusive, so an audioChance of 1 always keeps the sound. A
        // skipped sound still adds an empty entry so the sound queue stays aligned with the
        // others.
        if (UnityEngine.Random.value <= audioChance) { DialogueSoundQueue.Add(audio); }
        else { DialogueSoundQueue.Add(string.Empty); }
    }

    /// <summary>
    /// Adds one fixed line rather than a random pick, for text assembled at runtime, with the same
    /// queue alignment and sound roll as the list version.
    /// </summary>
    void AddDialogueLine(Sprite icon, string line, string audio = "", float audioChance = 1f)
    {
        IconQueue.Add(icon);
        CurrentDialogue.Add(line);
        if (UnityEngine.Random.value <= audioChance) { DialogueSoundQueue.Add(audio); }
        else { DialogueSoundQueue.Add(string.Empty); }
    }

    /// <summary>
    /// Returns a new list and leaves the shared line set unchanged. The replace is case-sensitive,
    /// so a capitalised "Country" stays as it is.
    /// </summary>
    List<string> ReplaceCountryWordWithCapital(List<string> inputList)
    {
        List<string> outputList = new List<string>();
        foreach (string item in inputList)
        {
            outputList.Add(item.Replace("country", "capital"));
        }
        return outputList;
    }

    /// <summary>
    /// Restyles the box only when forced or when the speaker differs from the previous line, so
    /// consecutive lines from one speaker keep their look. Because || short-circuits, IconQueue[1]
    /// is only read when StartingGame is false. An unrecognised sprite is shown but leaves the font
    /// size and colour as they were.
    /// </summary>
    void ChangeIcon(Sprite icon, bool StartingGame)
    {        
        if(StartingGame || IconQueue[0] != IconQueue[1])
        {
            CharacterIcon.GetComponent<Image>().sprite = icon;
            if (icon == EvilIcon) { DialogueBoxText.fontSize = 28; DialogueBoxText.color = EvilTextColour; }
            else if (icon == SpyIcon) { DialogueBoxText.fontSize = 28; DialogueBoxText.color = SpyTextColour; }
            else if (icon == EnemyIcon) { DialogueBoxText.fontSize = 35; DialogueBoxText.color = EnemyTextColour; }
            else if (icon == CraigIcon) { DialogueBoxText.fontSize = 28; DialogueBoxText.color = CraigTextColour; }
        }
    }

    /// <summary>
    /// All three lists are cleared together, since ScrollDialogue indexes them in step.
    /// </summary>
    void ClearDialogue()
    {
        IconQueue.Clear();
        CurrentDialogue.Clear();
        DialogueSoundQueue.Clear();
    }

    /// <summary>
    /// For a new game, marks random countries as holding upgrades until BonusUpgrades have been
    /// placed. For a loaded game, restores the flags from the saved names. Either way it then draws
    /// an icon for each marked country.
    /// </summary>
    void GenerateUpgrades(bool newGame)
    {        
        if (newGame) //Generate upgrade locations and cue up the graphic
        {
            Country country;
            int bonusUpgrades = Player.BonusUpgrades;
            // Picking a country that is already marked does not count, so the loop retries. It
            // only ends once that many unmarked countries exist to be chosen.
            while (bonusUpgrades > 0)
            {
                int ran = UnityEngine.Random.Range(0, map.countries.Length);
                country = map.countries[ran];
                if (!country.upgrade)
                {
                    Player.UpgradeBonusCountries.Add(country.name);
                    country.upgrade = true;
                    bonusUpgrades--;
                }
            }
        }
        else if(Player.UpgradeBonusCountries.Count() > 0) //Regenerate upgrade graphics
        {
            foreach (string countryName in Player.UpgradeBonusCountries)
            {
                int index = map.GetCountryIndex(countryName);
                map.countries[index].upgrade = true;
            }
        }

        if (Player.UpgradeBonusCountries.Count() > 0)
        {
            //Render icons
            foreach (string countryName in Player.UpgradeBonusCountries)
            {
                GameObject go = Instantiate(ArmyWorldIcon);
                // The icon is named after its country so AquireUpgradeIcon can find and destroy it
                // later.
                go.name = countryName;
                go.transform.localScale = new Vector3(0.35f, 0.35f, 1);
                go.transform.forward = map.renderViewport.transform.forward;
                go.transform.parent = IconOverlayLayer.transform;
                // Flipping both axes turns the sprite round for the upside-down map.
                if (Player.UpsideDown) { go.GetComponent<SpriteRenderer>().flipY = true; go.GetComponent<SpriteRenderer>().flipX = true; }
                // These two countries get fixed offsets from their centre point; every other icon
                // sits on its country's centre.
                if (countryName == "Norway") {go.WMSK_MoveTo(map.countries[map.GetCountryIndex(countryName)].center + new Vector2(-0.027f, -0.02f), true, 0.2f); }
                else if (countryName == "Vietnam") { go.WMSK_MoveTo(map.countries[map.GetCountryIndex(countryName)].center + new Vector2(0.008f, -0.01f), true, 0.2f); }
                else { go.WMSK_MoveTo(map.countries[map.GetCountryIndex(countryName)].center, true, 0.2f); } 
                GameObjectAnimator anim = go.GetComponent<GameObjectAnimator>();
                anim.preserveOriginalRotation = true;
                anim.enableBuoyancyEffect = false;
                anim.heightMode = HEIGHT_OFFSET_MODE.RELATIVE_TO_GROUND;                
            }
        }
    }

    /// <summary>
    /// Treats the last entry of ConqueredCountries as the most recent conquest and adds that
    /// country's neighbours to the selectable list. Nothing happens when no country is conquered.
    /// </summary>
    void UpdateNeighbouringCountries() 
    {
        if (Player.ConqueredCountries.Count != 0)
        {
            LastConqueredIndex = map.GetCountryIndex(Player.ConqueredCountries[Player.ConqueredCountries.Count - 1]);
            AddSelectableCountriesToList(LastConqueredIndex, Player.ConqueredCountries, SelectableCountries); // Add the neighbours of the country the player just conquered to the List of selectable countries
        }
    }

    /// <summary>
    /// Rebuilds the selectable list from scratch, either at once or spread across frames. The list
    /// is empty until the rebuild finishes.
    /// </summary>
    void ResetNeighbouringCountries(bool staggered = true)
    {
        SelectableCountries.Clear();
        if (staggered) { StartCoroutine(LoadNeighbouringCountriesStaggered()); }
        else { LoadNeighbouringCountries(); }
    }

    /// <summary>
    /// Collects the neighbours of every conquered country, then removes the conquered ones. LINQ
    /// Except also removes duplicates. For example, neighbours B,C from A and A,C,D from B
    /// concatenate to B,C,A,C,D, and removing A and B leaves C,D.
    /// </summary>
    void LoadNeighbouringCountries()
    {
        if (Player.ConqueredCountries.Count != 0) {
            foreach (string country in Player.ConqueredCountries)
            {
                SelectableCountries = SelectableCountries.Concat(GetCountryNeighbours(map.GetCountryIndex(country))).ToList();
            }
            SelectableCountries = SelectableCountries.Except(Player.ConqueredCountries).ToList();
            UpdateHightlighting();
        }
    }

    /// <summary>
    /// Same result as LoadNeighbouringCountries, but it yields a frame after every 31 countries.
    /// Until the Except step runs, SelectableCountries can still hold duplicates and conquered
    /// countries, so code reading it mid-run sees partial data.
    /// </summary>
    IEnumerator LoadNeighbouringCountriesStaggered()
    {
        if (Player.ConqueredCountries.Count != 0)
        {
            int countryCounter = 0;
            foreach (string country in Player.ConqueredCountries)
            {                
                SelectableCountries = SelectableCountries.Concat(GetCountryNeighbours(map.GetCountryIndex(country))).ToList();
                countryCounter++;
                // The counter is checked after incrementing, so it reaches 31 before the yield,
                // and it resets to 0 afterwards.
                if(countryCounter > 30) { countryCounter = 0; yield return null; }
            }
            yield return null;
            yield return null;
            // Runs only after all neighbours have been gathered, so conquered countries and
            // duplicates are removed from the complete list before highlighting uses it.
            SelectableCountries = SelectableCountries.Except(Player.ConqueredCountries).ToList();
            yield return null;
            UpdateHightlighting();
            yield return null;
        }
    }
}
