/*
 * Runs the end-of-game rewards, missions, upgrades, BlitzCraig questions and scoring. All of it
 * reads and writes the shared Player state and steers play through CurrentPhase and NextPhase. A
 * mission is picked with SelectMission and then ConfirmMission, browsed through MissionPanelIndex,
 * and paid out by CheckMissionSuccess, which ProcessUpgrade also calls after applying a war chest
 * upgrade. BlitzCraig questions come from CraigProcessNextQuestion, using the country
 * CraigGetNextCountry picks and wrong answers drawn from the same continent. Points go through
 * ScoreGain, which raises the multiplier, or ScoreBonusAndMessage, which does not; both animate
 * the HUD, and the coroutines here draw ripples, explosions, fires and hearts on the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WorldMapStrategyKit;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public partial class GameLoop : MonoBehaviour {

    /// <summary>
    /// Grants end-of-game achievements and medals. A win gives one mode medal whose tier depends on
    /// the score, plus extra medals for each active modifier; any other phase only counts a loss.
    /// </summary>
    private void CheckGameoverAchievements () {
        if (CurrentPhase == GamePhases.GAMEWIN) {
            int silverScore;
            int goldScore;
            // Continent games and whole-world games use separate medal thresholds and separate win
            // achievements.
            if (Player.IsContinentGame) {
                AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_WIN0);
                silverScore = Manager.Instance.SilverMedalScoreContinent;
                goldScore = Manager.Instance.GoldMedalScoreContinent;
            }
            else {
                AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_WIN1);
                silverScore = Manager.Instance.SilverMedalScore;
                goldScore = Manager.Instance.GoldMedalScore;
            }
            // Flag mode is tested before capital mode, so only one of those medal families is
            // awarded. Country mode, the final branch, has no mode achievement.
            if (Player.FlagMode) {
                AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_FLAGS2);
                // Tiers compare with >=. For example, with silver at 5000 and gold at 8000, a
                // score of 6000 gives tier 2, and exactly 8000 gives tier 3.
                if (Player.Score >= goldScore) {
                    MedalManager.Instance.AddMedal("MED_FLAG3", Player.Continent);
                }
                else if (Player.Score >= silverScore) {
                    MedalManager.Instance.AddMedal("MED_FLAG2", Player.Continent);
                }
                else {
                    MedalManager.Instance.AddMedal("MED_FLAG1", Player.Continent);
                }
            }
            else if (Player.CapitalMode) {
                AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_CAPITALS2);
                if (Player.Score >= goldScore) {
                    MedalManager.Instance.AddMedal("MED_CAPITAL3", Player.Continent);
                }
                else if (Player.Score >= silverScore) {
                    MedalManager.Instance.AddMedal("MED_CAPITAL2", Player.Continent);
                }
                else {
                    MedalManager.Instance.AddMedal("MED_CAPITAL1", Player.Continent);
                }
            }
            else {
                if (Player.Score >= goldScore) {
                    MedalManager.Instance.AddMedal("MED_COUNTRY3", Player.Continent);
                }
                else if (Player.Score >= silverScore) {
                    MedalManager.Instance.AddMedal("MED_COUNTRY2", Player.Continent);
                }
                else {
                    MedalManager.Instance.AddMedal("MED_COUNTRY1", Player.Continent);
                }
            }
            // The three modifiers below are independent ifs, so a hardcore blitz game earns both
            // extra medals on top of the mode medal.
            if (Player.BlitzGame) {
                AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_BLITZ2);
                MedalManager.Instance.AddMedal("MED_BLITZ", Player.Continent);
            }
            if (Player.UpsideDown) {
                AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_DOWNUNDER2);
                MedalManager.Instance.AddMedal("MED_DOWNUNDER", Player.Continent);
            }
            if (Player.Hardcore) {
                AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_WIN2);
                MedalManager.Instance.AddMedal("MED_HARDCORE", Player.Continent);
            }
        }
        else {
            AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_LOSE);
        }
    }
    /// <summary>
    /// Rewards a conquest based on LastConqueredIndex, which must already hold the country just
    /// taken. Because this is an else-if chain, at most one achievement fires per call.
    /// </summary>
    private void CheckConquerAchievements () {
        if ((LastConqueredIndex == map.GetCountryIndex("United States of America"))) {
            AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_USA1);
        }
        else if ((LastConqueredIndex == map.GetCountryIndex("Australia")) && Player.ConqueredCountries.Contains("New Zealand")) {
            AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_DOWNUNDER1);
        }
        else if ((LastConqueredIndex == map.GetCountryIndex("New Zealand")) && Player.ConqueredCountries.Contains("Australia")) {
            AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_DOWNUNDER1);
        }
    }

    /// <summary>
    /// Only records the choice and enables the confirm button; nothing is added to the player's
    /// missions until ConfirmMission runs.
    /// </summary>
    public void SelectMission (int mission) {
        SelectedMission = mission;
        MissionConfirmButton.interactable = true;
    }
    /// <summary>
    /// Moves the mission chosen through SelectMission from GeneratedMissions into the player's
    /// active list and hands control to dialogue, after which play continues to NEXTCOUNTRY.
    /// </summary>
    public void ConfirmMission () {
        Player.CurrentMissions.Add(GeneratedMissions.ElementAt(SelectedMission));
        MissionSelectPanel.SetActive(false);
        MissionPanel.SetActive(true);
        if (!AnimationManager.SuperPanelDropped) {
            AnimationManager.DropSuperweaponPanel();
        }
        MissionJustGranted = true;
        MissionConfirmButton.interactable = false;
        // Points the mission panel at the newly added mission, which is always last in the list,
        // before the panel is refreshed.
        MissionPanelIndex = Player.CurrentMissions.Count - 1;
        UpdateMissionProgress();
        // The confirmation line is pushed before the next-country line, so the dialogue shows them
        // in that order.
        UpdateDialogue(GamePhases.MISSIONCONFIRMED);
        UpdateDialogue(GamePhases.NEXTCOUNTRY);
        NextPhase = GamePhases.NEXTCOUNTRY;
        CurrentPhase = GamePhases.DIALOGUE;
    }
    /// <summary>
    /// Redraws the mission panel for the mission at MissionPanelIndex: its position out of the
    /// total, title, conquered count, icon and reward. With no missions the labels keep their old
    /// text.
    /// </summary>
    private void UpdateMissionProgress () {
        if (Player.CurrentMissions.Count() > 0) {
            MissionNumber.text = (MissionPanelIndex + 1).ToString() + "/" + Player.CurrentMissions.Count().ToString();
            MissionPanelText.text = Player.CurrentMissions[MissionPanelIndex].Title;
            MissionProgressCount.text = CountCounqueredCountriesInList(Player.CurrentMissions[MissionPanelIndex].CountryList).ToString() + "/" + Player.CurrentMissions[MissionPanelIndex].CountryList.Count().ToString();
            MissionIcon.sprite = Resources.Load<Sprite>(Player.CurrentMissions[MissionPanelIndex].IconFilepath);
            RewardCount.text = "+" + Player.CurrentMissions[MissionPanelIndex].RewardNumber.ToString();
            // Both arrows are disabled first and then re-enabled as needed. For example, with 3
            // missions and index 1, both arrows become active; at index 2 only the left one does.
            MissionLeftArrow.GetComponent<Button>().interactable = false;
            MissionRightArrow.GetComponent<Button>().interactable = false;
            if (Player.CurrentMissions.Count > 1) {
                if ((MissionPanelIndex + 1) < Player.CurrentMissions.Count) {
                    MissionRightArrow.GetComponent<Button>().interactable = true;
                }
                if ((MissionPanelIndex + 1) > 1) {
                    MissionLeftArrow.GetComponent<Button>().interactable = true;
                }
            }
        }
        // Runs even with no missions, so the locate button always starts again from the first
        // unconquered country of whatever mission is now shown.
        MissionFindCountryIndex = 0;
    }

    /// <summary>
    /// Counts entries of the list that appear in the player's conquered countries. A name listed
    /// twice is counted twice.
    /// </summary>
    private int CountCounqueredCountriesInList (List<string> comparisonList) {
        int counter = 0;
        foreach (string s in comparisonList) {
            if (Player.ConqueredCountries.Contains(s)) {
                counter++;
            }
        }
        return counter;
    }

    /// <summary>
    /// The bound checks in the two scroll methods match the arrow rules in UpdateMissionProgress,
    /// so a click past either end does nothing and plays no sound.
    /// </summary>
    public void MissionScrollRight() {
        if ((MissionPanelIndex + 1) < Player.CurrentMissions.Count) {
            AudioManager.Play("ClickVintage");
            MissionPanelIndex++;
            UpdateMissionProgress();
        }
    }
    public void MissionScrollLeft () {
        if ((MissionPanelIndex + 1) > 1) {
            AudioManager.Play("ClickVintage");
            MissionPanelIndex--;
            UpdateMissionProgress();
        }
    }

    /// <summary>
    /// Each call flies the camera to the next not-yet-conquered country of the displayed mission,
    /// cycling through them through MissionFindCountryIndex.
    /// </summary>
    public void MissionFindNextCountry() {
        List<string> availCountries = new List<string>();
        var currentMission = Player.CurrentMissions[MissionPanelIndex];
        for (int i = 0; i < currentMission.CountryList.Count(); i++) {
            if (Player.ConqueredCountries.Contains(currentMission.CountryList[i])) {
                continue;
            }
            availCountries.Add(currentMission.CountryList[i]);
        }
        // A completed mission that is not yet removed has nothing left to locate.
        if (availCountries.Count() == 0) {
            return;
        }
        // The list shrinks as countries are conquered, so a stale index wraps. For example, with 3
        // countries left and the index at 3, the camera flies to the first one again.
        if (MissionFindCountryIndex >= availCountries.Count()) {
            MissionFindCountryIndex = 0;
        }
        FlyToCountry(map.GetCountryIndex(availCountries[MissionFindCountryIndex]), DefaultFlyDuration, false, true, 0.2f);
        MissionFindCountryIndex++;
    }

    /// <summary>
    /// Pays out at most one finished mission per call: the first mission in list order whose
    /// countries are all conquered. Returns whether one was found.
    /// </summary>
    private bool CheckMissionSuccess () {
        Mission conqueredMission = null;
        foreach (Mission m in Player.CurrentMissions) {
            int count = CountCounqueredCountriesInList(m.CountryList);
            int totalNeeded = m.CountryList.Count;
            if (count == totalNeeded) {
                conqueredMission = m;
                break;
            }
        }
        if (conqueredMission != null) {
            Player.CurrentMissions.Remove(conqueredMission);
            Player.CompletedMissionNames.Add(conqueredMission.Title);
            MissionCompleteReward = "+" + conqueredMission.RewardNumber.ToString() + " " + conqueredMission.Reward;
            // Keeps the panel index inside the shortened list. For example, 2 missions at index 1
            // drop to 1 mission, so the index becomes 0. Removing the last remaining mission
            // leaves -1, which ConfirmMission overwrites when the next mission is added.
            if ((MissionPanelIndex + 1) > Player.CurrentMissions.Count) {
                MissionPanelIndex--;
            }
            // The mission bonus is passed unmultiplied, so the current score multiplier does not
            // change it.
            ScoreBonusAndMessage(MissionScoreBonus, "Mission Bonus", false);
            AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_MISSION1);
            AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_MISSION2);
            // The reward is matched by exact string; any other text gives the player nothing
            // beyond the score bonus.
            switch (conqueredMission.Reward) {
                case "Superweapon":
                    Player.Superweapons += conqueredMission.RewardNumber;
                    break;
                case "Intel":
                    PlayerChangeIntel(conqueredMission.RewardNumber);
                    break;
                case "Armies":
                    PlayerChangeArmies(conqueredMission.RewardNumber);
                    break;
                case "Upgrades":
                    Player.UpgradesAvailable += conqueredMission.RewardNumber;
                    break;
                default:
                    Debug.Log("Error, completed mission has no reward or something");
                    break;
            }
            UpdateUI();
            return true;
        }
        return false;
    }

    /// <summary>
    /// While the cursor is over the locate button, tints every country of the displayed mission.
    /// Entering or leaving the button triggers a full highlight refresh, which replaces the tint.
    /// </summary>
    private void HighlightSuperweaponCountries () {
        if (MissionLocateNextButton.GetComponent<CheckIfMouseoverUI>().mouseEnteredLastFrame || MissionLocateNextButton.GetComponent<CheckIfMouseoverUI>().mouseExitedLastFrame) {
            UpdateHightlighting();
        }

        if (MissionLocateNextButton.GetComponent<CheckIfMouseoverUI>().mouseIsOver) {
            foreach (string countryName in Player.CurrentMissions[MissionPanelIndex].CountryList) {

                if (SelectableCountries.Contains(countryName)) {
                    map.ToggleCountrySurface(countryName, true, SuperweaponHoverColor);
                    continue;
                }
                else if (Player.ConqueredCountries.Contains(countryName)) {
                    // Conquered countries get the sum of the two colours divided by 3, a dimmer
                    // tint than the plain average used for unconquered ones. Alpha is scaled the
                    // same way.
                    map.ToggleCountrySurface(countryName, true, (ConqueredColor + SuperweaponHoverColor) / 3f );
                    continue;
                }
                else {
                    map.ToggleCountrySurface(countryName, true, (UnconqueredColor + SuperweaponHoverColor) / 2f);
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Linear scan of the Capitals table that returns the first match. A country missing from the
    /// table yields the literal "no capital found", which then appears as answer text.
    /// </summary>
    public string GetCapitalFromCountryName (string country) {
        for (int i = 0; i < Capitals.Count(); i++) {
            if (Capitals[i]["Country"].ToString() == country) {
                return Capitals[i]["Capital"].ToString();
            }
        }
        return "no capital found";
    }
    //  The naming hint for the answer asked of a country: its capital's in capital mode, its own otherwise
    private string GetCountryNotes (string country) {
        // Returns an empty string when the country is not in the Capitals table.
        for (int i = 0; i < Capitals.Count(); i++) {
            if (Capitals[i]["Country"].ToString() == country) {
                return Capitals[i][Player.CapitalMode ? "CapitalNotes" : "CountryNotes"].ToString();
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Reverse lookup of GetCapitalFromCountryName. If the same capital is listed for several
    /// countries, the first row wins.
    /// </summary>
    public string GetCountryFromCapitalName (string capital) {
        for (int i = 0; i < Capitals.Count(); i++) {
            if (Capitals[i]["Capital"].ToString() == capital) {
                return Capitals[i]["Country"].ToString();
            }
        }
        return "no country found";
    }

    /// <summary>
    /// Switches to the UPGRADES phase and opens the war chest. Map drag and zoom stay locked until
    /// CloseUpgradeTree or ProcessUpgrade turns them back on.
    /// </summary>
    public void OpenUpgradeTree () {
        AudioManager.Play("ClickVintage");
        CurrentPhase = GamePhases.UPGRADES;
        UpdateDialogue(GamePhases.UPGRADES);
        ScrollDialogue();
        map.allowUserDrag = false;
        map.allowUserZoom = false;
        ToggleCountryHighlight();
        WarChestUI.SetActive(true);
        WarChestUI.GetComponent<UpgradeManager>().OpenWarChest();
        AnimationManager.ShowSelectCountryPanel(false);
        ChooseCountryPanel.SetActive(false);
    }
    /// <summary>
    /// Undoes OpenUpgradeTree without buying anything and returns to NEXTCOUNTRY. BackButtonClicked
    /// records that the chest was left through this path.
    /// </summary>
    public void CloseUpgradeTree () {
        AudioManager.Play("ClickVintage");
        BackButtonClicked = true;
        CurrentPhase = GamePhases.NEXTCOUNTRY;
        UpdateDialogue(GamePhases.NEXTCOUNTRY);
        ScrollDialogue();
        // The dialogue is scrolled twice here, against once when opening.
        ScrollDialogue();
        ToggleCountryHighlight();
        map.allowUserDrag = true;
        map.allowUserZoom = true;
        WarChestUI.SetActive(false);
        AnimationManager.ShowSelectCountryPanel(true);
        ChooseCountryPanel.SetActive(false);
    }


    /// <summary>
    /// Shuffles the inclusive index range start..end in place. Random.Range with int bounds
    /// excludes the upper bound, so k falls in start..n-1. For example, with start 0 and end 2,
    /// index 2 swaps with a random one of 0..2, then index 1 with one of 0..1, and the loop stops.
    /// </summary>
    private void ShuffleArrayRange<T>(IList<T> array, int start, int end) {
        // Knuth shuffle algorithm :: courtesy of Wikipedia :)
        int n = end + 1;
        while (n > start + 1) {
            int k = UnityEngine.Random.Range(start, n);
            n--;
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;
        }
    }

    /// <summary>
    /// Applies one war chest upgrade. It counts how many times each upgrade ID has been bought,
    /// applies that upgrade's effect, spends one available upgrade, saves, closes the chest and
    /// picks the next phase.
    /// </summary>
    public void ProcessUpgrade(Upgrade selectedUpgrade) {
        if (!Player.UpgradesAcquired.ContainsKey(selectedUpgrade.ID)) {
            Player.UpgradesAcquired.Add(selectedUpgrade.ID, 1);
        }
        else {
            Player.UpgradesAcquired[selectedUpgrade.ID] += 1;
        }
        bool SuperslotBought = false;
        // The upgrade's string ID must exactly match an UpgradeID name, or Enum.Parse throws
        // before any effect is applied. The acquisition count above has already been raised by
        // then.
        UpgradeID upgradeChosenID = (UpgradeID)Enum.Parse(typeof(UpgradeID), selectedUpgrade.ID);
        UpgradeAnimation.transform.position = UpgradeTreeNotification.transform.position;
        AnimationManager.PlayUpgradeGainAnimation();
        AudioManager.Play("ClickVintage");
        AudioManager.Play("GainUpgrade");
        switch (upgradeChosenID) {
            case UpgradeID.INTEL1:
                PlayerChangeIntel(selectedUpgrade.Value);
                SelectedUpgradeDescription = "+1 Intel.";
                break;
            case UpgradeID.ARMY1:
                //Add armies for next mission.
                PlayerChangeArmies(selectedUpgrade.Value);
                SelectedUpgradeDescription = "+1 Armies.";
                break;
            case UpgradeID.DINORES:
                Player.EnemyCountriesToLose += selectedUpgrade.Value;
                SelectedUpgradeDescription = "increased resistance to the Dino Dictator overruning us.";
                break;
            case UpgradeID.RANDOM:
                // Draws random countries until one is not already conquered, then conquers it
                // through the normal success path using SelectedCountryName and
                // SelectedCountryIndex.
                SelectedCountryName = map.countries[UnityEngine.Random.Range(0, map.countries.Length)].name;
                while (Player.ConqueredCountries.Contains(SelectedCountryName)) {
                    SelectedCountryName = map.countries[UnityEngine.Random.Range(0, map.countries.Length)].name;
                }
                SelectedCountryIndex = map.GetCountryIndex(SelectedCountryName);
                SelectedUpgradeDescription = "a random country, " + SelectedCountryName + ".";
                ProcessConquerSuccess(false);
                break;
            case UpgradeID.SCORE20:
                ScoreBonusAndMessage(selectedUpgrade.Value, "War Chest");
                SelectedUpgradeDescription = "200 billion in additional war debt.";
                break;
            case UpgradeID.INTEL2:
                //Add intel for next mission.
                PlayerChangeIntel(selectedUpgrade.Value);
                SelectedUpgradeDescription = "+2 Intel.";
                break;
            case UpgradeID.ARMY2:
                //Add armies for next mission.
                PlayerChangeArmies(selectedUpgrade.Value);
                SelectedUpgradeDescription = "+2 Armies.";
                break;
            case UpgradeID.BOTH1:
                //Add intel and armies for next mission.
                PlayerGainBoth(selectedUpgrade.Value);
                SelectedUpgradeDescription = "+1 Intel and +1 Armies.";
                break;
            case UpgradeID.SUPERSLOT:
                SuperslotBought = true;
                Player.BonusMissionCount += 1;
                SelectedUpgradeDescription = "the capacity for a new mission.";
                break;
            case UpgradeID.BLITZDURATION:
                //Increase BlitzCraig time
                SelectedUpgradeDescription = "increased BlitzCraig duration.";
                Player.TotalCraigTime += selectedUpgrade.Value;
                break;
            case UpgradeID.BLITZFREQ:
                //Increase BlitzCraig chance
                SelectedUpgradeDescription = "increased BlitzCraig frequency.";
                // Besides lowering the number of conquests needed per BlitzCraig, the current
                // countdown drops by 2. For example, a countdown of 2 reaches 0, which grants a
                // BlitzCraig at once and restarts the countdown at the new requirement.
                Player.ConquestsRequiredForCraig -= selectedUpgrade.Value;
                Player.CraigCountdown -= 2;
                if (Player.CraigCountdown <= 0) {
                    Player.BlitzCraigs += 1;
                    Player.CraigCountdown = Player.ConquestsRequiredForCraig;
                }
                break;
            case UpgradeID.MORETRIVIA:
                //Raise trivia chance bonus
                SelectedUpgradeDescription = "an increased chance of general trivia questions.";
                Player.TriviaChanceBonus += 0.2f;
                break;
            case UpgradeID.MORECAPITALSFLAGS:
                //Raise capital/flag chance bonus.
                Player.TriviaChanceBonus += 0.1f;
                Player.CapitalFlagChanceBonus += 0.25f;
                SelectedUpgradeDescription = "an increased chance of capital and flag questions.";
                break;
            case UpgradeID.SCORE50:
                ScoreBonusAndMessage(selectedUpgrade.Value, "War Chest");
                SelectedUpgradeDescription = "500 billion in additional war debt.";
                break;
            case UpgradeID.SUPERWEP:
                //receive a superweapon
                Player.Superweapons += 1;
                SelectedUpgradeDescription = "a superweapon!";
                break;
            case UpgradeID.GLOBALHINTS:
                //Show first letter of every country until they are conquered.
                Player.GlobalHints = true;
                SelectedUpgradeDescription = "the ability to see the first letter of every country.";
                break;
            case UpgradeID.BOTH3:
                //Add 3 of each for next mission.
                PlayerGainBoth(3);
                SelectedUpgradeDescription = "+3 Intel and +3 Armies.";
                break;
            case UpgradeID.SCORE100:
                ScoreBonusAndMessage(selectedUpgrade.Value, "War Chest");
                SelectedUpgradeDescription = "1000 billion additional war debt.";
                break;
        }
        Player.UpgradesAvailable -= 1;
        StartCoroutine(SaveGameStaggered());
        WarChestUI.SetActive(false);
        map.allowUserDrag = true;
        map.allowUserZoom = true;
        
        // After a win nothing further happens here. Otherwise a superslot purchase routes the
        // dialogue into mission generation to fill the new slot, and any other upgrade returns to
        // NEXTCOUNTRY.
        if (!CheckForWin()) {
            CurrentPhase = GamePhases.DIALOGUE;
            if (!SuperslotBought) {
                NextPhase = GamePhases.NEXTCOUNTRY;
                UpdateDialogue(GamePhases.UPGRADESCHOSEN);
                UpdateDialogue(GamePhases.NEXTCOUNTRY);
            }
            else {
                UpdateDialogue(GamePhases.UPGRADESCHOSEN);
                UpdateDialogue(GamePhases.MISSIONSELECT);
                NextPhase = GamePhases.MISSIONGENERATE;
                CurrentPhase = GamePhases.DIALOGUE;
            }

            // Missions are checked after the upgrade, so any mission whose countries are now all
            // conquered pays out here.
            if (CheckMissionSuccess()) {
                UpdateDialogue(GamePhases.MISSIONDONE);
            }
            UpdateUI();
        }

    }

    /// <summary>
    /// Enters the ask-the-army step through dialogue; ASKARMY runs once the dialogue finishes.
    /// </summary>
    public void AskTheArmy() {
        AudioManager.Play("ClickVintage");
        NextPhase = GamePhases.ASKARMY;
        CurrentPhase = GamePhases.DIALOGUE;
        UpdateDialogue(GamePhases.ASKARMY);
        ScrollDialogue();
        UpdateHightlighting();
        UpdateUI();
    }

    //When craig-mode is launched by button
    public void LaunchBlitzCraig() {
        AudioManager.Play("ClickVintage");
        NextPhase = GamePhases.CRAIGSTART;
        CurrentPhase = GamePhases.DIALOGUE;
        UpdateDialogue(GamePhases.CRAIGSTART);
        ScrollDialogue();
        UpdateHightlighting();
        UpdateUI();
    }

    //GenerateCraigQuestion: Generates answers that have the same continent as the correct answer.
    private void GenerateCraigQuestion (string SelectedCountry) {
        string correctAnswer;
        if (Player.CapitalMode) {
            correctAnswer = GetCapitalFromCountryName(SelectedCountry);
        }
        else {
            correctAnswer = SelectedCountry;
        }
        List<string> sameContinentCountries = new List<string>();
        //Sets up the question
        CurrentQuestion.Index = -1;
        CurrentQuestion.Country = SelectedCountry;

        CurrentQuestion.Continent = map.countries[map.GetCountryIndex(SelectedCountry)].continent;
        CurrentQuestion.QuestionText = string.Empty;
        CurrentQuestion.CorrectAnswer = correctAnswer;
        foreach (Country country in map.countries) {
            if (country.continent == CurrentQuestion.Continent) {
                sameContinentCountries.Add(country.name);
            }
        }
        // Each pick is removed before the next draw so the three wrong answers never repeat. The
        // continent needs at least three other countries; otherwise indexing the emptied list
        // throws.
        sameContinentCountries.Remove(SelectedCountry);
        CurrentQuestion.WrongAnswer1 = sameContinentCountries[UnityEngine.Random.Range(0, sameContinentCountries.Count())];
        sameContinentCountries.Remove(CurrentQuestion.WrongAnswer1);
        CurrentQuestion.WrongAnswer2 = sameContinentCountries[UnityEngine.Random.Range(0, sameContinentCountries.Count())];
        sameContinentCountries.Remove(CurrentQuestion.WrongAnswer2);
        CurrentQuestion.WrongAnswer3 = sameContinentCountries[UnityEngine.Random.Range(0, sameContinentCountries.Count())];
        sameContinentCountries.Remove(CurrentQuestion.WrongAnswer3);
        CurrentQuestion.SuccessText = string.Empty;

        // Wrong answers are converted to capitals only after all three are drawn, so the countries
        // stay distinct even though the displayed text changes.
        if (Player.CapitalMode) {
            CurrentQuestion.WrongAnswer1 = GetCapitalFromCountryName(CurrentQuestion.WrongAnswer1);
            CurrentQuestion.WrongAnswer2 = GetCapitalFromCountryName(CurrentQuestion.WrongAnswer2);
            CurrentQuestion.WrongAnswer3 = GetCapitalFromCountryName(CurrentQuestion.WrongAnswer3);
        }
    }

    //GenerateCraigFlagQuestion: Generates answers that have the same continent as the correct answer.
    private void GenerateCraigFlagQuestion (string SelectedCountry) {
        List<string> sameContinentCountries = new List<string>();
        //Sets up the question
        CurrentQuestion.Index = -1;
        CurrentQuestion.Country = SelectedCountry;

        CurrentQuestion.Continent = map.countries[map.GetCountryIndex(SelectedCountry)].continent;
        CurrentQuestion.QuestionText = string.Empty;
        CurrentQuestion.CorrectAnswer = SelectedCountry;
        foreach (Country country in map.countries) {
            if (country.continent == CurrentQuestion.Continent) {
                sameContinentCountries.Add(country.name);
            }
        }
        sameContinentCountries.Remove(SelectedCountry);
        CurrentQuestion.WrongAnswer1 = sameContinentCountries[UnityEngine.Random.Range(0, sameContinentCountries.Count())];
        sameContinentCountries.Remove(CurrentQuestion.WrongAnswer1);
        // A second wrong answer is drawn and stored, but only WrongAnswer1 gets a button below.
        CurrentQuestion.WrongAnswer2 = sameContinentCountries[UnityEngine.Random.Range(0, sameContinentCountries.Count())];
        sameContinentCountries.Remove(CurrentQuestion.WrongAnswer2);
        CurrentQuestion.SuccessText = string.Empty;

        FlagAnswerButtonList.Clear();
        FlagAnswerButtonList.Add(FlagBlitzA);
        FlagAnswerButtonList.Add(FlagBlitzB);
        System.Random rand = new System.Random();
        // Ordering by random keys swaps the two buttons half the time, so the correct flag is not
        // always on the same side.
        FlagAnswerButtonList = FlagAnswerButtonList.OrderBy(c => rand.Next()).ToList();
        // Flag sprites load from Resources under "Flags/" plus the country name. This line uses
        // SelectedCountryName, which CraigProcessNextQuestion sets to the same country before
        // calling.
        FlagAnswerButtonList[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + SelectedCountryName);
        FlagAnswerButtonList[1].GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + CurrentQuestion.WrongAnswer1);
    }

    /// <summary>
    /// Moves the blitz on to a new country. The selection fields are set before the question is
    /// generated because the flag question reads SelectedCountryName.
    /// </summary>
    private void CraigProcessNextQuestion (string SelectedCountry) {
        ResetSelectedCountry();
        SelectedCountryName = SelectedCountry;
        SelectedCountryIndex = map.GetCountryIndex(SelectedCountry);
        FlyToCountry(SelectedCountryIndex, 1f, false, false, 0.2f);
        if (Player.FlagMode) {
            GenerateCraigFlagQuestion(SelectedCountry);
        }
        else {
            GenerateCraigQuestion(SelectedCountryName);
            // Only text questions need their answer buttons labelled here; the flag question sets
            // its own button images.
            GenerateTriviaButtonText();
        }
    }

    /// <summary>
    /// Picks the next BlitzCraig country. It prefers a random enemy neighbour of the given country,
    /// then a random unconquered country on the continent of the last question, then any
    /// unconquered country.
    /// </summary>
    private string CraigGetNextCountry (int selectedCountryIndex) {
        List <string> surroundingEnemyCountries = new List <string>();
        List <string> SameContinentEnemyCountries = new List <string>();
        List <string> allEnemyCountries = new List <string>();


        AddSelectableCountriesToList(selectedCountryIndex, Player.EnemyCountries, surroundingEnemyCountries);

        //if there are no unconquered neighboring countries then we must find some enemy country on the globe to fly to, otherwise we must just return the next one we fly to from the list
        if (surroundingEnemyCountries.Count <= 0) {
            foreach (Country country in map.countries) {
                if (!Player.ConqueredCountries.Contains(country.name)) {
                    allEnemyCountries.Add(country.name);
                    if (country.continent == CurrentQuestion.Continent) {
                        SameContinentEnemyCountries.Add(country.name);
                    }
                }
            }
            //if theres is an available enemy country in the same continent as our last answer, we pick that one, otherwise we just pick a random one to move to.
            if (SameContinentEnemyCountries.Count > 0) {
                return SameContinentEnemyCountries[UnityEngine.Random.Range(0, SameContinentEnemyCountries.Count)];
            }
            else
                return allEnemyCountries[UnityEngine.Random.Range(0, allEnemyCountries.Count)];
        }
        else {
            return surroundingEnemyCountries[UnityEngine.Random.Range(0, surroundingEnemyCountries.Count)];
        }
    }

    //Animation that draws an expanding ring of circles on the map (Ripple - not explosion)
    private IEnumerator AddCircleExplosion(float delay, Vector2 mapPos, Color color) {
        float start = Time.time;
        while (Time.time - start < delay) {
            yield return null;
        }
        GameObject circleObj = null;
        // SelectedCountryIndex is read after the delay, so the radius follows whichever country is
        // selected at that point.
        float radius = 2000 + 8000 * map.countries[SelectedCountryIndex].regionsRect2D.width;
        for (int k = 0; k < 50; k++) {
            //Destroy previous circle before drawing the next one
            if (circleObj != null) {
                // The mesh is destroyed along with the object because destroying a GameObject
                // leaves a mesh created at runtime in memory.
                Destroy(circleObj.GetComponent<MeshFilter>().sharedMesh);
                Destroy(circleObj);
            }
            // The outer edge reaches 1 at k=10 and the inner edge at k=15. For example, k=5 gives
            // a ring from 0.33 to 0.5, and from k=15 on the ring has zero width.
            float ringStart = Mathf.Clamp01(k / 15f);
            float ringEnd = Mathf.Clamp01((k) / 10f);
            circleObj = map.AddCircle(mapPos, radius, ringStart, ringEnd, color);
            yield return new WaitForSeconds(1f / 60f);
        }
        Destroy(circleObj.GetComponent<MeshFilter>().sharedMesh);
        Destroy(circleObj);
    }

    //Have to reinstantiate the prefab since we cannot act on it through a coroutine.
    private void GenerateSingleExplosion (Vector2 pos) {
        // Creates one explosion on the icon overlay at a map position and plays a random variant.
        GameObject newExplosion = Instantiate(Explosion);
        newExplosion.transform.localScale = new Vector3(2, 2, 2);
        newExplosion.transform.parent = IconOverlayLayer.transform;
        newExplosion.WMSK_MoveTo(pos);
        // The int overload of Random.Range excludes its upper bound, so this picks a state from
        // Explosion1 to Explosion6.
        newExplosion.GetComponent<Animator>().Play("Explosion" + UnityEngine.Random.Range(1, 7).ToString());
    }

    //  Sets a few fires burning around the revolting country, one after another
    private IEnumerator GenerateFires () {
        // Each fire lands within 0.01 map units of the country centre and is kept in SmokeObjects;
        // the three fires are spaced 0.1 to 0.4 seconds apart.
        Vector2 centre = map.countries[SelectedCountryIndex].center;
        for (int i = 0; i < 3; i++) {
            GameObject smoke = Instantiate(SmokeEffectPrefab, IconOverlayLayer.transform);
            smoke.WMSK_MoveTo(UnityEngine.Random.insideUnitCircle * 0.01f + centre);
            SmokeObjects.Add(smoke);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.4f));
        }
    }

    /// <summary>
    /// Spawns explosionNum explosions scattered within 0.01 × spreadMultiplyer of the centre, each
    /// 0.01 to 0.15 seconds after the last.
    /// </summary>
    private IEnumerator GenerateMultiExplosion (int explosionNum, Vector2 centre, float spreadMultiplyer = 1f, bool heartsEnabled = false) {
        for (int i = 0; i < explosionNum; i++) {
            Vector2 RandomizedCentre = UnityEngine.Random.insideUnitCircle * 0.01f * spreadMultiplyer + centre;
            GenerateSingleExplosion(RandomizedCentre);

            //Heart
            if (i%3 == 0) {
                if (heartsEnabled) {
                    GameObject heart = Instantiate(HeartPrefab);
                    heart.WMSK_MoveTo(RandomizedCentre);
                }
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.15f));
        }
    }

    /// <summary>
    /// Adds a conquest score scaled by the multiplier, rounded half up, then raises the multiplier
    /// by 0.2 if it is still below the maximum. For example, 7 points at x1.2 gives (int)(8.4 +
    /// 0.5) = 8.
    /// </summary>
    private void ScoreGain (int score) {
        int previousScore = Player.Score;
        int gameScoreToGain = (int)((score * Player.ScoreMultiplyer) + 0.5f);
        int newScore = Player.Score + gameScoreToGain;
        Player.Score = newScore;
        StartCoroutine(ScoreLerpAnimation(previousScore, newScore));
        CreateNotificationText("Reparations", gameScoreToGain, string.Empty);
        if (Player.ScoreMultiplyer < Player.ScoreMultiplyerMax) {
            Player.ScoreMultiplyer += 0.2f;
            // Rounding to two decimals removes float drift from repeated +0.2 steps, so the
            // Approximately check below can match the maximum exactly.
            Player.ScoreMultiplyer = (float)Math.Round(Player.ScoreMultiplyer, 2);
            ScoreMultiplierHUD.text = "x" + Player.ScoreMultiplyer.ToString("F1");
            AnimationManager.ScoreGain(true);
        }
        else
            AnimationManager.ScoreGain(false);
        if (Mathf.Approximately(Player.ScoreMultiplyer, Player.ScoreMultiplyerMax)) {
            ScoreMaxGlow.SetActive(true);
            ScoreMultiplierHUD.text = "x" + Player.ScoreMultiplyer.ToString("F1") + "\nMAX";
        }
        else {
            ScoreMaxGlow.SetActive(false);
        }
    }

    //  A wrong answer takes the multiplier back to x1.0
    private void MultiplierBreak () {
        // Only the multiplier resets; points already earned are kept.
        Player.ScoreMultiplyer = 1;
        ScoreMultiplierHUD.text = "x1.0";
        ScoreMaxGlow.SetActive(false);
        AnimationManager.ScoreMultiBreak();
    }

    //  Raises the high score of this game's mode when it has been beaten
    private void HighScoreCheck () {
        // A ref local is pointed at the country, flag or capital high score, so the single
        // comparison below updates whichever field applies. Flag mode takes priority over capital
        // mode.
        ref int highscore = ref Manager.PlayerProgress.CountryHighscore;
        if (Player.FlagMode) {
            highscore = ref Manager.PlayerProgress.FlagHighscore;
        }
        else if (Player.CapitalMode) {
            highscore = ref Manager.PlayerProgress.CapitalHighscore;
        }
        if (Player.Score > highscore) {
            highscore = Player.Score;
            HighscoreAchieved = true;
        }
    }

    /// <summary>
    /// Restores the score HUD from saved Player values. The MAX label only appears when the maximum
    /// is above 1.1, so a game capped at x1.0 never shows it.
    /// </summary>
    private void SetupScoreUI () {
        ScoreHUD.text = Player.Score.ToString();
        if (Player.ScoreMultiplyer < Player.ScoreMultiplyerMax) {
            ScoreMultiplierHUD.text = "x" + Player.ScoreMultiplyer.ToString("F1");
        }
        if (Mathf.Approximately(Player.ScoreMultiplyer, Player.ScoreMultiplyerMax) && Player.ScoreMultiplyerMax > 1.1f) {
            ScoreMaxGlow.SetActive(true);
            ScoreMultiplierHUD.text = "MAX";
        }
        else {
            ScoreMaxGlow.SetActive(false);
        }
    }

    //To animate number changing
    private IEnumerator ScoreLerpAnimation (int previousScore, int targetScore) {
        float t = 0f;
        float duration = 0.3f;
        while (t < duration) {
            t += Time.deltaTime;
            ScoreHUD.text = ((int)Mathf.Lerp(previousScore, targetScore, (t / duration))).ToString();
            yield return null;
        }

    }

    //Bonus For cons has a multi
    private void ScoreBonusAndMessage (int bonus, string text, bool multiplied = true) {
        int previousScore = Player.Score;
        int newScore = previousScore;
        int gameScoreToGain = 0;
        if (multiplied) {
            gameScoreToGain = (int)((bonus * Player.ScoreMultiplyer) + 0.5f);
        }
        else {
            gameScoreToGain = bonus;
        }

        if (bonus > 0) {
            Player.Score += gameScoreToGain;
            newScore = Player.Score;
            AnimationManager.ScoreGain(false);
        }
        CreateNotificationText("Reparations", gameScoreToGain, text);
        StartCoroutine(ScoreLerpAnimation(previousScore, newScore));
    }
}
