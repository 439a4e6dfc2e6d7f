using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using WorldMapStrategyKit;
using UnityEngine.SceneManagement;
using TMPro;

public partial class GameLoop : MonoBehaviour {

    private IEnumerator ResetBackButtonClicked()
    {
        // For 0.3 seconds after a back press, CheckCountryWasClicked ignores clicks, so the click
        // that pressed back cannot also pick a country.
        yield return new WaitForSeconds(0.3f);
        BackButtonClicked = false;
    }

    
    private List<string> GetCountryNeighbours(int countryIndex)
    {
        List<string> neighbours = new List<string>();

        int mainRegionIndex = map.countries[countryIndex].mainRegionIndex;
        // Only the neighbours of the country's main region are used. Borders of its other regions
        // are not included.
        List<Region> borderingRegions = map.countries[countryIndex].regions[mainRegionIndex].neighbours;

        for (int i = 0; i < borderingRegions.Count; i++) {
	        neighbours.Add(borderingRegions[i].entity.name);
        }

        //  Also add landlinks, as well as any countries connected to those
        string thisCountry = map.countries[countryIndex].name;

        // LandLinks holds name pairs in two columns, and a link works in either direction. The
        // other end is added only if it exists on the map (GetCountryIndex > -1). A name reached
        // by both a border and a land link appears twice.
        for (int i = 0; i < LandLinks.GetLength(0); i++) {
            //  If a is selectable, add b
            if ((LandLinks[i, 0] == thisCountry) && map.GetCountryIndex(LandLinks[i, 1]) > -1) {
                neighbours.Add(LandLinks[i, 1]);
            }
            if ((LandLinks[i, 1] == thisCountry) && map.GetCountryIndex(LandLinks[i, 0]) > -1) {
                neighbours.Add(LandLinks[i, 0]);
            }
        }

        return neighbours;
    }


    //  This adds to a list the countries a player can either currently pick, or which can potentially be picked next
    private void AddSelectableCountriesToList(int countryIndex, List<string> excludedCountryList, List<string> selectableCountryList)
    {
        // Work on a copy so that clearing or reading exclusions never changes the caller's list.
        List<string> excludedList = new List<string>(excludedCountryList);

        //  If we want to find the options for the full game (ie, not just a continental conquest) then skip excluding the enemies
        if (excludedCountryList == Player.ConqueredCountries) {
            excludedList.Clear();
        }

        int mainRegionIndex = map.countries[countryIndex].mainRegionIndex;
        List<Region> borderingRegions = map.countries[countryIndex].regions[mainRegionIndex].neighbours;

        for (int i = 0; i < borderingRegions.Count; i++) {
	        string countryName = borderingRegions[i].entity.name;

	        if (!selectableCountryList.Contains(countryName) && !Player.ConqueredCountries.Contains(countryName) && !excludedList.Contains(countryName)) {
	            selectableCountryList.Add(countryName);
            }
        }


        //  Also add landlinks, as well as any countries connected to those
        string thisCountry = map.countries[countryIndex].name;

        // Land link targets are added without the Contains check used for borders. Conquered ones
        // are still removed by the loop below.
        for (int j = 0; j < LandLinks.GetLength(0); j++) {
            //  If a is selectable, add b
            if ((LandLinks[j, 0] == thisCountry) && !excludedList.Contains(LandLinks[j, 1]) && map.GetCountryIndex(LandLinks[j, 1]) > -1) {
                selectableCountryList.Add(LandLinks[j, 1]);
            }
            if ((LandLinks[j, 1] == thisCountry) && !excludedList.Contains(LandLinks[j, 0]) && map.GetCountryIndex(LandLinks[j, 0]) > -1) {
                selectableCountryList.Add(LandLinks[j, 0]);
            }
        }


        //  Remove already conquered countries
        //  This has to be a 'ToList' copy to allow editing the list while iterating
        foreach (string country in selectableCountryList.ToList())
        {
            if (Player.ConqueredCountries.Contains(country)) {
	            selectableCountryList.Remove(country);
            }
        }
    }


    //  Check if a dino can spawn this turn (basically just checking we still have enough selectable countries)
    private bool CanDinoAppear()
	{
        // Except also drops duplicates, so this counts distinct selectable countries that are not
        // enemy held.
        List<string> unconqueredCountries = SelectableCountries.Except(Player.EnemyCountries).ToList();
        // No dino appears once conquered plus enemy countries cover every map country, or when no
        // selectable country is free of enemies.
        if (Player.ConqueredCountries.Count() + Player.EnemyCountries.Count() >= map.countries.Length || unconqueredCountries.Count <= 0) {
            return false;
        }
        return true;
    }


    public void UpdateHightlighting()
    {
        //  Reset all highlights
        List<string> countryList = new List<string>();
        // Every country starts in this list. Each highlight step removes the ones it colours, and
        // whatever is left gets UnconqueredColor at the end.
        foreach (Country country in map.countries){
            countryList.Add(country.name);
        }


        //  Highlight conquered countries
        for (int i = 0; i < Player.ConqueredCountries.Count; i++) {
            map.ToggleCountrySurface(Player.ConqueredCountries[i], true, ConqueredColor);
            countryList.Remove(Player.ConqueredCountries[i]);
        }


        //  Highlight selectable countries (only while no country is selected)
        if (SelectedCountryIndex < 0) {
            foreach (string candidate in SelectableCountries) {
                map.ToggleCountrySurface(candidate, true, SelectableColor);
                countryList.Remove(candidate);
            }
        }


        //  Highlight enemy countries - allowing for contested colour if player's still able to select enemy
        for (int i = 0; i < Player.EnemyCountries.Count; i++) {
            if (SelectableCountries.Contains(Player.EnemyCountries[i])) {
                map.ToggleCountrySurface(Player.EnemyCountries[i], true, ContestedColor);
            } else {
                map.ToggleCountrySurface(Player.EnemyCountries[i], true, EnemyColor);
                countryList.Remove(Player.EnemyCountries[i]);
            }
        }


        //  Highlight selected country
        if (SelectedCountryIndex >= 0) {
            map.ToggleCountrySurface(SelectedCountryName, true, SelectedColor);
            countryList.Remove(SelectedCountryName);
            //  Tint icon of updated country
            if (map.countries[SelectedCountryIndex].upgrade) {
                // The icon is looked up as a child of IconOverlayLayer named exactly after the
                // country, and is faded to half alpha.
                IconOverlayLayer.transform.FindChild(map.countries[SelectedCountryIndex].name).gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
            }
        }


        //  Highlight remaining countries
        foreach (string country in countryList) {
            map.ToggleCountrySurface(country, true, UnconqueredColor);
        }


        //  Disable clicking countries between confirmation and next qustion (all highlight layer stuff is disabled across this game phase)
        ToggleCountryHighlight();
    }


    private void ToggleCountryHighlight()
    {
        //  Highlight candidates when selecting country, in SUPERWEAPONAIM, or while waiting for per-army scores
        if (CurrentPhase == GamePhases.NEXTCOUNTRY || CurrentPhase == GamePhases.SUPERWEAPONAIM || CurrentPhase == GamePhases.CRAIGSTART || CurrentPhase == GamePhases.CRAIGPAUSE || CurrentPhase == GamePhases.ASKARMY) {
            map.enableCountryHighlight = true;
            
        } else {
            map.enableCountryHighlight = false;
            map.enableProvinceHighlight = false;
            map.HideCountryRegionHighlights(false);
            map.HideProvinceRegionHighlights(false);
        }
    }
    
    
    private void CalculateCountryMouseoverHighlights(int countryIndex, int regionIndex, ref bool allowHighlight)
    {
        //  If not a viable candidate, skip
        if (!SelectableCountries.Contains(map.countries[countryIndex].name)) {
            allowHighlight = false;

        } else {
            allowHighlight = true;
        }
    }
    
    private void CalculateProvinceMouseoverHighlights(int provinceIndex, int regionIndex, ref bool allowHighlight)
    {
        //  If none, skip
        if (provinceIndex < 0) {
            allowHighlight = false;
        } else {
            allowHighlight = true;
        }
    }
    
    
    private void CheckCountryWasClicked(int countryIndex, int regionIndex, int buttonIndex)
    {
        //  Clicking on countries while the dialogue window is open, or just after pressing back, does nothing
        if (buttonIndex == 0 && !BackButtonClicked && CurrentPhase != GamePhases.DIALOGUE) {

            AudioManager.Play("ClickVintage");
            CountryWasClicked = true;
        }
    }
    
    
    private void CentreCamera(float duration = DefaultFlyDuration)
    {
        map.allowUserDrag = false;
        // With the default 2 second duration, faster flying gives a 1 second flight, which matches
        // the 1 second clip.
        if (Manager.Instance.FasterFlying) {
            duration = duration / 2;
            AudioManager.Play("FlyWoosh_1sec");
        } else {
            AudioManager.Play("FlyWoosh_2sec");
        }
		// The camera flies to map position (0, 0) at zoom 1 and dragging is turned off.
		map.FlyToLocation (new Vector2 (0f, 0f), duration, 1f);
    }
    
    
    private void FlyToCountry(int countryIndex, float duration = DefaultFlyDuration, bool AlwaysWoosh = false, bool missionLocate = false, float zoomOverride = 0.2f)
    {
        map.allowUserDrag = false;
        // Halving happens before the woosh clip is chosen, so a 2 second flight becomes 1 second
        // and plays the 1 second clip. A 3 second flight becomes 1.5 seconds and plays the 2
        // second clip.
        if (Manager.Instance.FasterFlying) {
            duration = duration / 2;
        }
        // The offset shifts the camera target away from the country centre. In upside-down mode it
        // is negated so the shift keeps the same screen direction. A missionLocate flight skips
        // the flag offset.
        if (Player.FlagMode && (CurrentPhase == GamePhases.NEXTCOUNTRY || CurrentPhase == GamePhases.FIRSTCOUNTRY || CurrentPhase == GamePhases.CRAIGMAINPHASE) && !missionLocate) {
            var offset = new Vector2(0.03f, -0.02f);
            if (Player.UpsideDown) { offset = -offset; }
            map.FlyToLocation(map.countries[countryIndex].center + offset, duration, (map.GetCountryRegionZoomExtents(countryIndex) + zoomOverride));
        } else if (CurrentPhase == GamePhases.CAPITALANSWER || CurrentPhase == GamePhases.REVOLT) {
            var offset = new Vector2(0f, -0.02f);
            if (Player.UpsideDown) { offset = offset * -1; }
			map.FlyToLocation (map.countries [countryIndex].center + offset, duration, map.GetCountryRegionZoomExtents(countryIndex) + zoomOverride);
        } else {
            map.FlyToLocation (map.countries [countryIndex].center, duration, map.GetCountryRegionZoomExtents(countryIndex) + zoomOverride);
        }
        // The woosh plays when the zoom level is 0.55 or more, or when the caller forces it.
        // Otherwise the flight is silent.
        if (map.GetZoomLevel() >= 0.55 || AlwaysWoosh) {
            if (duration <= 1f) {
                AudioManager.Play("FlyWoosh_1sec");
            } else if (duration <= 2f) {
                AudioManager.Play("FlyWoosh_2sec");
            } else {
                AudioManager.Play("FlyWoosh_3sec");
            }
        }
    }


    private void FlyToLastConquered(float duration = DefaultFlyDuration)
    {
        // The zoom override of 0.5 frames the last conquered country wider than the 0.2 used
        // elsewhere.
        FlyToCountry(LastConqueredIndex, duration, false, false, 0.5f);
    }
    
    
    private void HUDBasicsEnable()
    {
        DialogueManager.SetActive(true);
        // Hidden through the opening dialogue: FIRSTCOUNTRY shows it on its first frame.
        StatsPanel.SetActive(false);
        TextInput.SetActive(true);
        TextCursor.SetActive(true);
        ChooseCountryPanel.SetActive(true);
    }
    
    
    private void UpdateUI()
    {
        // While DontUpdateUI is set, nothing below runs, including the game-over handling and the
        // HUD counters.
        if (DontUpdateUI) { return; }
        
        //  Only display intel button, reference button, and notes text during the three Next Country phases
        if (CurrentPhase == GamePhases.FIRSTCOUNTRY || CurrentPhase == GamePhases.ANSWERCOUNTRY || CurrentPhase == GamePhases.TYPOENTERED || CurrentPhase == GamePhases.REVOLTANSWER) {
            IntelButton.SetActive(true);
            RecentreButton.SetActive(true);
            if (SelectedCountryName != null) {
                var notes = GetCountryNotes(SelectedCountryName);
                if (notes.Length > 0) {
                    CountryNotes.SetActive(true);
                    CountryNotesText.text = notes;
                }
            }
        } else {
            IntelButton.SetActive(false);
            RecentreButton.SetActive(false);
            CountryNotes.SetActive(false);
        }
        
        
        //  Only display back buttons in appropriate phases (not in blitz games, and not usable before anything's conquered)
        if ((!Player.BlitzGame) && (CurrentPhase == GamePhases.FIRSTCOUNTRY || CurrentPhase == GamePhases.ANSWERCOUNTRY || CurrentPhase == GamePhases.TYPOENTERED || CurrentPhase == GamePhases.REVOLTANSWER || CurrentPhase == GamePhases.SUPERWEAPONAIM || CurrentPhase == GamePhases.CRAIGSTART || CurrentPhase == GamePhases.ASKARMY)) {
			BackButton.SetActive (true);
            // Back stays visible but unclickable while answering a revolt or before the first
            // conquest.
            if (CurrentPhase == GamePhases.REVOLTANSWER || Player.ConqueredCountries.Count < 1) {	//  You can't go back after confirming a revolt
                BackButton.GetComponent<Button>().interactable = false;
            } else {
    			BackButton.GetComponent<Button>().interactable = true;
            }
		} else {
			BackButton.SetActive (false);
		}


        //  Only display true/false answer button during appropriate phases
        if (CurrentPhase == GamePhases.TRIVIAANSWER || CurrentPhase == GamePhases.ENEMYFIGHT || CurrentPhase == GamePhases.FLAGANSWER || CurrentPhase == GamePhases.CAPITALANSWER || CurrentPhase == GamePhases.CRAIGMAINPHASE || CurrentPhase == GamePhases.ASKARMYQUESTION) {
            AnswerButtons.SetActive(true);
            if (Player.FlagMode && CurrentPhase == GamePhases.CRAIGMAINPHASE) {
                FlagMultiButtons_Blitz.SetActive(true);
            } else {
                AnimationManager.QuestionsActive(true);
            }
        } else if (CurrentPhase == GamePhases.NEXTCOUNTRY || CurrentPhase == GamePhases.INTRO || CurrentPhase == GamePhases.CRAIGPAUSE) {
            AnimationManager.QuestionsActive(false);
            // All four answer buttons get the default disabled colour back.
            for (int i = 0; i < 4; i++) {
                ChangeButtonDisabledColor(i, ButtonDisabledDefaultColor);
            }
		}


        //  Only display 'are these flags the same' buttons during FlagMode's two flag phases
        if (Player.FlagMode) {
            if (CurrentPhase == GamePhases.FIRSTCOUNTRY || CurrentPhase == GamePhases.ANSWERCOUNTRY) {
                FlagMultiButtons.SetActive(true);
            } else if (CurrentPhase != GamePhases.DIALOGUE && CurrentPhase != GamePhases.SUCCESS && CurrentPhase != GamePhases.FAILURE && CurrentPhase != GamePhases.CAPITALQUESTION && CurrentPhase != GamePhases.TRIVIAQUESTION && CurrentPhase != GamePhases.FLAGQUESTION) {
                FlagMultiButtons.SetActive(false);
            }
            if (CurrentPhase != GamePhases.CRAIGMAINPHASE) {
                FlagMultiButtons_Blitz.SetActive(false);
            }
        }
        
        
        //  Only display the flagpole during flag results
        if (CurrentPhase == GamePhases.FLAGANSWER) {
			Flag.SetActive (true);
            AnimationManager.RaiseFlag();
            AudioManager.Play("AmbienceFlag");
		} else {
            Flag.SetActive (false);
        }
        
        
        //  Only display mission panel during mission selection phase
        if (CurrentPhase == GamePhases.MISSIONSELECT) {
            MissionSelectPanel.SetActive(true);
            MissionConfirmButton.interactable = false;
        } else {
            MissionSelectPanel.SetActive(false);
        }
        
        
        //
        //BUTTONS
        //

        //  Let player check selected country's capital by typing its name
		string answer = SelectedCountryName;
		// Outside capital mode the expected answer is the country name itself.
		if (Player.CapitalMode) {
			answer = GetCapitalFromCountryName(SelectedCountryName);
		}

        //  If intel amount goes to zero, or the player happens to type in the correct answer some other way, deactivate the intel button
        if (Player.Intel <= 0 || String.Equals(InputText.Trim(), answer, StringComparison.OrdinalIgnoreCase)) {    
			IntelButton.GetComponent<Button>().interactable = false;
		} else {
            //  FLAG answers need more nuanced intel button control
            if (Player.FlagMode && (CurrentPhase == GamePhases.ANSWERCOUNTRY || CurrentPhase == GamePhases.FIRSTCOUNTRY)) {
                int deactivatedButtons = 0;
                foreach (GameObject flagAnswerButton in FlagAnswerButtonList) {
                    if (!flagAnswerButton.GetComponent<Button>().interactable) {
                        deactivatedButtons++;
                    }
                }
                // Hardcore shows six flags, so its five wrong ones are all disabled at five; otherwise
                // the three wrong ones of four are all disabled at three.
                if ((Player.Hardcore && (deactivatedButtons >= 5)) || (!Player.Hardcore && deactivatedButtons >= 3)) {
                    IntelButton.GetComponent<Button>().interactable = false;
                }
            } else {
			    IntelButton.GetComponent<Button>().interactable = true;
            }
		}
		
		//  FLAG answers require a second contingency check to handle cases where we have at least 1 intel, but the first button is still the only one active
		if (Player.Intel > 0 && Player.FlagMode) {
    		// This runs after the block above and can turn intel back on. Any interactable flag
    		// answer button other than the first one re-enables it, even where the block above
    		// disabled it.
    		if (CurrentPhase == GamePhases.FIRSTCOUNTRY || CurrentPhase == GamePhases.ANSWERCOUNTRY) {
    		    foreach (GameObject flagAnswerButton in FlagAnswerButtonList) {
                    if (flagAnswerButton.GetComponent<Button>().interactable && FlagAnswerButtonList[0] != flagAnswerButton) {
                        IntelButton.GetComponent<Button>().interactable = true;
                        break;
                    }
                }
    		}
    	}
        

        //  Only display Special News panel during game phases when severe, can't-do-anything-about-it Dino notifications are active
        if (Player.EnemyCountries.Count > 0 && CurrentPhase == GamePhases.NEXTCOUNTRY) {
            EnemyWarningPanel.SetActive(true);
            // Remaining losses = EnemyCountriesToLose - EnemyCountries.Count. With 5 to lose and 4
            // enemies held, this is 1: the panel drops with the true flag and reads "1 dino
            // victories until we're overrun".
            if (Player.EnemyCountriesToLose - Player.EnemyCountries.Count == 1) {
                StartCoroutine(AnimationManager.DropEnemyWarningPanel(true));
            } else {
                StartCoroutine(AnimationManager.DropEnemyWarningPanel(false));
            }
            EnemyWarningText.text = (Player.EnemyCountriesToLose - Player.EnemyCountries.Count).ToString() + " dino victories until we're overrun";
        } else {
            EnemyWarningPanel.SetActive(false);
        }

        //  Only display 'ask the army' button when selecting a country with no intel left (outside flag mode)
        if (CurrentPhase == GamePhases.NEXTCOUNTRY && !Player.FlagMode) {
            // The tutorial shows once. Its flag is set immediately, so the button check below
            // shows the button in the same call.
            if (!Manager.PlayerProgress.AsktheArmyFlag && Player.Intel < 1) {
                TutorialManager.DisplayTutorial("AsktheArmy");
                Manager.PlayerProgress.AsktheArmyFlag = true;
            }
            if (Manager.PlayerProgress.AsktheArmyFlag && Player.Intel < 1) {
                AskTheArmyButton.SetActive(true);
            } else {
                AskTheArmyButton.SetActive(false);
            }
        } else {
            AskTheArmyButton.SetActive(false);
        }
        

        //  Enable 'steal a dinos' button during appropriate enemyfight phase
        if (CurrentPhase == GamePhases.ENEMYFIGHT) {
        	int deactiveButtons = 0;
        	foreach (GameObject answerButton in AnswerButtonList) {
				if (!answerButton.GetComponent<Button>().interactable) {
			        deactiveButtons++;
				}
			}
        	// Intel on an enemy question is refused once two or more answer buttons are already
        	// disabled, or when no intel is left.
        	if (Player.Intel <= 0 || deactiveButtons >= 2) {	//	Allow use of 1 intel if only 1 or 2 wrong answers are displayed or immediately
        		UseIntelOnEnemyButton.GetComponent<Button>().interactable = false;
            } else {
        		UseIntelOnEnemyButton.GetComponent<Button>().interactable = true;
        	}
        	UseIntelOnEnemyButton.SetActive(true);
        	
            QuestionReward.SetActive(false);	//	We only activate QuestionReward during FLAGANSWER, TRIVIAANSWER or CAPITALANSWER, so this isn't really necessary?
        } else {
            UseIntelOnEnemyButton.SetActive(false);
            //  Display question reward icon on correct modes
            if (CurrentPhase == GamePhases.FLAGANSWER || CurrentPhase == GamePhases.TRIVIAANSWER) {
                //  Swap over to intel icon
                QuestionRewardIcon.sprite = Resources.Load<Sprite>("Icons/IntelIcon");
                QuestionReward.SetActive(true);
    		} else if (CurrentPhase == GamePhases.CAPITALANSWER) {
                //  Swap over to army icon
                QuestionRewardIcon.sprite = Resources.Load<Sprite>("Icons/ArmyIcon");
                QuestionReward.SetActive(true);
                } else {
                    QuestionReward.SetActive(false);
            }
        }
        
        
        
        //  Display only select country, missions and superweapon button during select county phase. Track animation state while we're at it
        if (CurrentPhase == GamePhases.NEXTCOUNTRY) {
        
            // The mission panel and superweapon button are only turned on here, and the branch
            // below turns them off.
            if (Player.CurrentMissions.Count > 0) {
                MissionPanel.SetActive(true);
            }
            if (Player.Superweapons > 0) {
                SuperWeaponButton.SetActive(true);
            }
            AnimationManager.ShowSelectCountryPanel(true);
            ChooseCountryPanel.SetActive(true);
            
            if (Player.UpgradesAvailable > 0) {
                UpgradeTreeNotification.SetActive(true);
            } else {
                UpgradeTreeNotification.SetActive(false);
            }

            if (Player.BlitzCraigs > 0 || Player.HasMetCraig == true) {
                BlitzCraigNotification.SetActive(true);
            }

            if (Player.BlitzCraigs > 0) {
	            BlitzCraigButton.interactable = true;
	            if (Manager.PlayerProgress.BlitzTutFlag == false) {
            	    TutorialManager.DisplayTutorial("BlitzCraig");
                    Manager.PlayerProgress.BlitzTutFlag = true;
                }
			} else {
				BlitzCraigButton.interactable = false;
			}

            // The find-remaining button appears once 10 or fewer countries are left unconquered.
            if (map.countries.Count() - Player.ConqueredCountries.Count() <= 10) {
                FindRemainingButton.SetActive(true);
            }
            
            //  Manage tutorials on types of country updates. Checking for various tutorials on being active at the appropriate points
            if (Manager.PlayerProgress.UpgradeTutFlag == false && (Player.ConqueredCountries.Count > 2 || Player.UpgradesAvailable > 0)) {
                TutorialManager.DisplayTutorial("War Chests");
                Manager.PlayerProgress.UpgradeTutFlag = true;
            } else if (Manager.PlayerProgress.ReferencesTutFlag == false && Player.ConqueredCountries.Count > 15) {
                TutorialManager.DisplayTutorial("References");
                Manager.PlayerProgress.ReferencesTutFlag = true;
            } else if (Manager.PlayerProgress.ScoreTutFlag == false && Player.ConqueredCountries.Count > 20) {
                TutorialManager.DisplayTutorial("Score");
                Manager.PlayerProgress.ScoreTutFlag = true;
            }
            
            
        } else {
            
            // While MissionJustGranted is set, the mission panel keeps its current state outside
            // NEXTCOUNTRY.
            if (!MissionJustGranted) {  //  This fixes some weird flashing of the missions panel on the low-intel screen
                MissionPanel.SetActive(false);
            }
            SuperWeaponButton.SetActive(false);
            FindRemainingButton.SetActive(false);
            UpgradeTreeNotification.SetActive(false);
            BlitzCraigNotification.SetActive(false);
            AnimationManager.ShowSelectCountryPanel(false);
            ChooseCountryPanel.SetActive(false);

        }


        //  Only display reference panel during answer phases in non-hardcore mode
        if ((CurrentPhase == GamePhases.NEXTCOUNTRY || CurrentPhase == GamePhases.ANSWERCOUNTRY) && !Player.Hardcore && !Player.FlagMode) {
            ReferencePanel.enabled = true;
        } else {
            AnimationManager.ToggleReferencePanel(true);
            ReferencePanel.enabled = false;
        }
        
        
        
        //
        //  LABELS
        //
        
        //  Don't call for revolts because we need to configure after showing the previously showing name without highlights
        if (CurrentPhase != GamePhases.REVOLTANSWER) {
            UpdateLabels();
        }
        
        
        
		//
		//  TEXT ITEMS
		//

		//  Mission progress updates
		UpdateMissionProgress();
        
        ArmiesHUD.text = Player.Armies.ToString();
		IntelHUD.text = Player.Intel.ToString();
		WarChestCounter.text = Player.UpgradesAvailable.ToString();
		PauseMenuCountryTotal.text = Player.ConqueredCountries.Count.ToString() + "/" + map.countries.Count() + " Countries Conquered";

        
        //  Hide HUD in opening dialogue state
        if (CurrentPhase == GamePhases.INTRO) {
            StatsPanel.SetActive(false);
        } else if (Player.BlitzGame) {
            StatsPanel.SetActive(true);
        }


        //  Indicate when budget's getting low (while hiding blitz bar, if active)
        if (!Player.BlitzGame) {
            if (Player.Armies <= 2) {
                AnimationManager.ToggleArmiesLow(true);
            } else {
                AnimationManager.ToggleArmiesLow(false);
            }
            BlitzBar.SetActive(false);
        } else if (!Player.IsContinentGame || Player.Continent == "Africa") {
            BlitzBar.SetActive(true);
            // Casting the count first makes this a float division. With 3 of 10 runs done the fill
            // is 0.3.
            BlitzBarFill.fillAmount = (float) BlitzGameRunCount / BlitzGameRunTotal;
            
        }
        
        
        
        //  Clear these on game end so they don't appear on the menu for the next game
        if (CurrentPhase == GamePhases.GAMEWIN || CurrentPhase == GamePhases.GAMELOSE) {
            TextInput.SetActive(false);
            TextCursor.SetActive(false);
            AnimationManager.QuestionsActive(false);
            ContinueGameOverButton.SetActive(true);
            AudioManager.Stop(AudioManager.CurrentMusicTrack);
            if (CurrentPhase == GamePhases.GAMEWIN) {
                AudioManager.Play("M_Win");

                //  Grant bonus 'for fun'. Not award so as not to confuse with the Score screen
                ScoreBonusAndMessage(WinScoreBonus, "Win Bonus", false);
            } else {
                AudioManager.Play("M_Lose");
            }
            
            // The game is saved after the high score check.
            CheckGameoverAchievements();

            HighScoreCheck();
            SaveGame();
            
        } else {
            ContinueGameOverButton.SetActive(false);
        }

        
    }
    
    
    //  We have to call this after configuring/applying custom label work, because it seems to reset its own when doing a map.DrawMapLabels()
    private void SetUpLabelCentres()
    {
        if (!Player.IsContinentGame || Player.Continent == "Europe") {
            //  Fine tuning for things like making sure the 'Norway' label doesn't overlap with the mainland Scotland label.
            //  Albania's is just to avoid an overlap with the label border
            map.GetCountry("Norway").labelOffset = new Vector2(-3.967f, 1.02f);     //  North Cape, when borders were activated on vector map
            map.GetCountry("Albania").labelOffset = new Vector2(0f, -0.2f);
            map.GetCountry("Kosovo").labelOffset = new Vector2(0f, 0.17f);
        }
        if (!Player.IsContinentGame || Player.Continent == "West-Central Asia") {
            map.GetCountry("Israel").labelOffset = new Vector2(-0.267f, 0f);
        }
        if (!Player.IsContinentGame || Player.Continent == "Asia-Pacific") {
            map.GetCountry("Vietnam").labelOffset = new Vector2(1.5f, -0.6f);
            map.GetCountry("Cambodia").labelOffset = new Vector2(0f, 0.2f);
        }
        if (!Player.IsContinentGame || Player.Continent == "Africa") {
            map.GetCountry("Gabon").labelOffset = new Vector2(-1.2f, 0.2f);
            map.GetCountry("Republic of Congo").labelOffset = new Vector2(0.2f, 0f);
            map.GetCountry("Tanzania").labelOffset = new Vector2(0.4f, -0.1f);
            map.GetCountry("Zimbabwe").labelOffset = new Vector2(0f, 0.4f);
        }
        if (!Player.IsContinentGame || Player.Continent == "The Americas") {
            // A rotation of 360 degrees is a full turn, giving the same angle as 0.
            map.GetCountry("Saint Lucia").labelRotation = 360f;
            map.GetCountry("The Bahamas").labelRotation = 360f;
        }
        
        // The offsets and rotations above only take effect once the labels are redrawn here.
        map.DrawMapLabels();
    }


    private void HideAllLabels()
    {
        // Capital and flag modes keep their labels. Elsewhere every country's label colour
        // override is set.
        if (!Player.CapitalMode && !Player.FlagMode) {
            map.showCountryNames = false;
            for (int i = 0; i < map.countries.Length; i++) {
                map.countries[i].labelColorOverride = true;
            }
        }
    }


    private void UpdateLabels()
    {
        //  Update country name labels - reveals conquered countries on revolt mode during gameplay, otherwise hides on enemyfight and firstcountry phases
        if (Player.RevealConquered && CurrentPhase != GamePhases.INTRO) {
            map.showCountryNames = true;
            // Automatic fade is off so the colours set below stay as assigned. Conquered labels
            // are white and all others are fully transparent.
            map.countryLabelsEnableAutomaticFade = false;
            for (int i = 0; i < map.countries.Length; i++) {
                if (Player.ConqueredCountries.Contains(map.countries[i].name)) {
                    (map.countries[i].labelTextMeshPro as TextMeshPro).color = Color.white;
                } else {
                    (map.countries[i].labelTextMeshPro as TextMeshPro).color = Color.clear;
                }
            }        
        } else if (Player.CapitalMode || Player.FlagMode) {
            map.showCountryNames = true;
            foreach (Country country in map.countries) {
                // While choosing a country every label is white. Otherwise every label except the
                // selected country's is grey.
                if (CurrentPhase == GamePhases.NEXTCOUNTRY) {
                    country.labelTextMesh.color = Color.white;
                } else if (SelectedCountryName != null && country.name != SelectedCountryName) {
                    country.labelTextMesh.color = Color.grey;
                } else {
                    country.labelTextMesh.color = Color.white;
                }
            } 
        //  Hiding is broadly handled by HideAllLabels() now
        } else {
            map.showCountryNames = false;
        }
        
    }

    private void GenerateTriviaButtonText()
    {
		//  Complicated Eastern European region borders mean the scrambledAnswer variable is sometimes set before this is finished, which creates problems. Resetting it is a quick fix
		ScrambledAnswers.Clear();

        //  Scramble answers: http://stackoverflow.com/questions/3269434/whats-the-most-efficient-way-to-return-a-shuffled-list-from-generic-list-t
        ScrambledAnswers.Add(CurrentQuestion.CorrectAnswer);
        ScrambledAnswers.Add(CurrentQuestion.WrongAnswer1);
        ScrambledAnswers.Add(CurrentQuestion.WrongAnswer2);
        ScrambledAnswers.Add(CurrentQuestion.WrongAnswer3);
        System.Random rand = new System.Random();
        // Sorting by random keys shuffles the four answers into a new order each call.
        ScrambledAnswers = ScrambledAnswers.OrderBy(c => rand.Next()).ToList();
        
        //  Check whether the player already knows some wrong answers to this question
        bool hasIncorrectTriviaAnswers = false;
        bool hasIncorrectCountryAnswers = false;
        // Only one known-wrong set applies: trivia answers in TRIVIAQUESTION, country answers in
        // ENEMYQUESTION. In other phases all four buttons stay enabled.
        if (CurrentPhase == GamePhases.TRIVIAQUESTION) {
            if (Player.IncorrectTriviaAnswers.ContainsKey(CurrentQuestion.Index)) {
                hasIncorrectTriviaAnswers = true;
            }
        } else if (CurrentPhase == GamePhases.ENEMYQUESTION) {
            if (Player.IncorrectCountryAnswers.ContainsKey(CurrentQuestion.Index)) {
                hasIncorrectCountryAnswers = true;
            }
        }

        // This assumes AnswerButtonList and ScrambledAnswers hold at least four entries each.
        for (int i = 0; i < 4; i++) {
            // Each button is re-enabled first, so a button disabled by an earlier question is
            // cleared before the known-wrong check runs.
            AnswerButtonList[i].GetComponent<Button>().interactable = true;
            AnswerButtonList[i].GetComponentInChildren<TextMeshProUGUI>().text = ScrambledAnswers[i];

            //  Don't reactivate intel answer button from a previous attempt [or if we've visited the world trivia question from another country]
            if (hasIncorrectCountryAnswers) {
                if (Player.IncorrectCountryAnswers[CurrentQuestion.Index].Contains(ScrambledAnswers[i])) {
                    AnswerButtonList[i].GetComponent<Button>().interactable = false;
                }
            } else if (hasIncorrectTriviaAnswers) {
                if (Player.IncorrectTriviaAnswers[CurrentQuestion.Index].Contains(ScrambledAnswers[i])) {
                    AnswerButtonList[i].GetComponent<Button>().interactable = false;
			    }
            }      
        }
    }

    
    public void PressFindRemainingCountriesButton()
    {
        //  Get list of remaining countries
        List<string> remainingCountryNames = new List<string>();
        for (int i = 0; i < map.countries.Count(); i++) {
            if (Player.ConqueredCountries.Contains(map.countries[i].name)) {
                continue;
            }
            remainingCountryNames.Add(map.countries[i].name);
        }

        //  On click, fly camera to the next remaining country
        if (RemainingCountryLastSelectedIndex >= remainingCountryNames.Count) {
            RemainingCountryLastSelectedIndex = 0;
        }
        string nextCountry = remainingCountryNames[RemainingCountryLastSelectedIndex];
        FlyToCountry(map.GetCountryIndex(nextCountry), DefaultFlyDuration, false, false, 0.2f);
        RemainingCountryLastSelectedIndex++;
    }
    
    
    //  Called by the back button onclick event
    public void PressBackButton()
    {
        //  Save over hint attempt with the partial input, if any
        if (CurrentPhase == GamePhases.ANSWERCOUNTRY && !Player.FlagMode) {
            // The loop body runs at most once because of the break, and only when InputText has at
            // least one character. An empty input therefore never creates or overwrites a hint
            // entry.
            foreach (char character in InputText) {
                if (Player.HintedCountries.ContainsKey(SelectedCountryName)) {
                	Player.HintedCountries[SelectedCountryName] = InputText;
                } else {
                    Player.HintedCountries.Add(SelectedCountryName, InputText);
                }
                break;
            }
        }
        
        AddDialogueLine(EvilIcon, "", "", 1f);   //  Hack to trigger back arrow
        ScrollDialogue();
        
        // The phase is set before the resets and UpdateUI, so both see NEXTCOUNTRY.
        CurrentPhase = GamePhases.NEXTCOUNTRY;
        ResetInputText();
        ResetSelectedCountry();
        // This is cleared again by ResetBackButtonClicked after 0.3 seconds.
        BackButtonClicked = true;
        map.showCursor = false;
        Manager.Instance.SetDefaultCursor();
        AudioManager.Stop("SuperweaponAim");
        DisableCantConquerIcon();
        
        //  This'll also reset the 'selectable' countries (so we must ResetSelectedCountry first)
        ResetNeighbouringCountries(false);
        
        UpdateUI();
    }
    
    private void ResetInputText()
    {
        // The stored text, both displayed texts and the cursor position are cleared together so
        // they stay in step.
        InputText = String.Empty;
        DisplayedText.text = String.Empty;
        DisplayedTextCursor.text = String.Empty;
        TextCursorPosition = 0;
    }
}
