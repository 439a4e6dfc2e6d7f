/*
 * Runs the answer side of each question round: trivia, flag, capital, enemy, ask-army and timed
 * CRAIGMAINPHASE questions, plus intel hints, superweapon aiming and the army and intel counters.
 * GenerateCurrentQuestion, GenerateFlagQuestion and GenerateCapitalQuestion fill the shared
 * CurrentQuestion. The press handlers then compare the chosen answer text or flag sprite name with
 * CurrentQuestion.CorrectAnswer and branch on CurrentPhase, setting NextPhase, dialogue, score,
 * achievements and Player records. CheckForWin and CheckForLoss run after conquests or lost armies
 * and can override the phase that was chosen. Most handlers end with UpdateHightlighting and
 * UpdateUI so the map and HUD match the new state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WorldMapStrategyKit;


public partial class GameLoop : MonoBehaviour
{
    #region ButtonFunctions
        //MODIFIES: None
        //EFFECTS: Deselects the last clicked country
        private void ResetSelectedCountry()
        {
            // The index is tested first so the -1 "nothing selected" value never indexes
            // map.countries. Only countries flagged as upgraded have an overlay icon, found by
            // country name, and that icon's tint is reset to opaque white.
            if (SelectedCountryIndex >= 0 && map.countries[SelectedCountryIndex].upgrade)
            {
                IconOverlayLayer.transform.Find(map.countries[SelectedCountryIndex].name).gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            }
           
            // -1 and null are the "no selection" values, and the guard above relies on the -1.
            SelectedCountryIndex = -1;
            SelectedCountryName = null;
        }


        //MODIFIES: None
        //EFFECTS: Hides both icons that mark a country which can't be conquered or asked about
        private void DisableCantConquerIcon()
        {
            // Both variants are hidden together, whichever one is showing.
            CantConquerThis.SetActive(false);
            CantConquerThis_AskArmy.SetActive(false);
        }


        //MODIFIES: None
        //EFFECTS: Returns to the last selected country (for use with mouse clicks around the map)
        public void PressRecentreButton()
        {
            // When map dragging is disabled the camera is not moved.
            if (map.allowUserDrag)
            {
                FlyToCountry(SelectedCountryIndex);
            }
        }


        //MODIFIES: Player.Intel, InputText or the flag buttons
        //EFFECTS: Spends one intel to lock a third of the answer's letters, or to rule out one wrong flag
        public void UseIntel()
        {
            // The intel is deducted before either hint is applied, with the notification and
            // animation that PlayerChangeIntel adds.
            PlayerChangeIntel(-1);
            AudioManager.Play("UseIntel");
            // Flag mode disables a wrong flag button. Every other mode reveals letters in the
            // typed answer.
            if (Player.FlagMode)
            {
                // FlagAnswerButtonList[0] holds the correct flag, so only the others can be ruled out.
                List<GameObject> wrongFlags = FlagAnswerButtonList.Skip(1).Where(b => b.GetComponent<Button>().interactable).ToList();
                // Random.Range with int arguments excludes the upper bound, so the pick is a valid
                // index. At least one wrong flag must still be interactable for the pick to work.
                GameObject ruledOut = wrongFlags[UnityEngine.Random.Range(0, wrongFlags.Count)];
                ruledOut.GetComponent<Button>().interactable = false;
                // The ruled-out flag is recorded in the selected country's FlagMultiData entry,
                // the same list PressFlagQuestionButton adds wrong guesses to. That entry must
                // exist. The name comes from the second Image found under the button, inactive
                // ones included.
                Player.FlagMultiData.Find(f => f.Country == SelectedCountryName).DisabledCountries.Add(ruledOut.transform.GetComponentsInChildren<Image>(true)[1].sprite.name);
            }
            else
            {
                // In capital mode the letters come from the capital's name, otherwise from the
                // country name.
                string answer = Player.CapitalMode ? GetCapitalFromCountryName(SelectedCountryName) : SelectedCountryName;
                // Hardcore input is only as long as what was typed, so it is padded as CheckAnswer pads it.
                InputText = InputText.PadRight(answer.Length);
                // A slot counts as hidden when the answer has a non-space there and the input
                // character is not uppercase. Hints are written in uppercase, so revealed letters
                // are skipped on later uses. For "Peru" with input "P   ", the hidden slots are 1,
                // 2 and 3.
                List<int> hiddenSlots = Enumerable.Range(0, answer.Length).Where(i => answer[i] != ' ' && !char.IsUpper(InputText[i])).ToList();
                // A third of the answer's letters, rounded up, so at least one: "Peru" reveals 2.
                int revealCount = Math.Min(hiddenSlots.Count, (answer.Count(c => c != ' ') + 2) / 3);
                // newInput holds the full updated input. hintedLetters is a space-filled mask of
                // the same length that receives only the letters revealed by this use.
                System.Text.StringBuilder newInput = new System.Text.StringBuilder(InputText);
                System.Text.StringBuilder hintedLetters = new System.Text.StringBuilder(new string(' ', InputText.Length));
                for (int n = 0; n < revealCount; n++)
                {
                    // Each chosen slot is removed from the list, so no slot is revealed twice in
                    // one use.
                    int slot = hiddenSlots[UnityEngine.Random.Range(0, hiddenSlots.Count)];
                    hiddenSlots.Remove(slot);
                    // The answer letter is uppercased and written into both the input and the
                    // mask. The uppercase is what marks it as hinted on the next use.
                    newInput[slot] = hintedLetters[slot] = char.ToUpper(answer[slot]);
                }
                InputText = newInput.ToString();
                // The new letters stay invisible while the scrambling copy plays over them.
                UpdateDisplayedTextInvisible(hintedLetters.ToString());
                // A copy of the TextInput object is spawned under GameHUD, and a
                // CharacterRandomizer attached to it is given the same mask.
                CharacterRandomizer randomizer = Instantiate(TextInput, GameHUD.transform).AddComponent<CharacterRandomizer>();
                randomizer.hintedLetters = hintedLetters.ToString();
                // An earlier delayed update that is still pending is stopped, so only the most
                // recent hint's update runs.
                if (PreviousIntelCoroutine != null)
                {
                    StopCoroutine(PreviousIntelCoroutine);
                }
                // The delay is the randomizer's own duration. The handle is kept for the check
                // above on the next use.
                PreviousIntelCoroutine = StartCoroutine(UpdateDisplayedText_Delayed(randomizer.duration));
            }
            UpdateUI();
        }


        //MODIFIES: None
        //EFFECTS: Hides two wrong answers when intel is used and disables the button
        public void UseIntelOnEnemyQuestion()
        {
            PlayerChangeIntel(-1);
            AudioManager.Play("UseIntel");
            // Ordering by fresh random keys shuffles the buttons, so which two wrong answers get
            // hidden changes from use to use.
            System.Random rnd = new System.Random();
            int WrongButtonCounter = 0;
            foreach (GameObject AnswerButton in AnswerButtonList.OrderBy(x => rnd.Next()))
            {
                // Each button's visible text is compared with the correct answer to tell right
                // from wrong.
                string ScrambledAnswer = AnswerButton.GetComponentInChildren<TextMeshProUGUI>().text;
                if (ScrambledAnswer != CurrentQuestion.CorrectAnswer)
                {
                    // Hidden answers go into the same Player.IncorrectCountryAnswers list that the
                    // enemy-fight wrong branch counts. After this, a wrong pick on the same
                    // question finds more than one entry there.
                    if (Player.IncorrectCountryAnswers.ContainsKey(CurrentQuestion.Index))
                    {
                        Player.IncorrectCountryAnswers[CurrentQuestion.Index].Add(ScrambledAnswer);
                    }
                    else
                    {
                        Player.IncorrectCountryAnswers.Add(CurrentQuestion.Index, new List<string> { ScrambledAnswer });
                    }
                    AnswerButton.GetComponent<Button>().interactable = false;
                    WrongButtonCounter++;
                }
                // The loop stops once two wrong answers are disabled. With four buttons and one
                // correct answer, three wrong ones are available.
                if (WrongButtonCounter >= 2)
                {
                    // The intel button is disabled, so this hint can be used only once per
                    // question.
                    UseIntelOnEnemyButton.GetComponent<Button>().interactable = false;
                    break;
                }
            }
            UpdateUI();
        }
    #endregion

    #region GenerateQuestions
        //MODIFIES: CurrentQuestion
        //EFFECTS: Grabs the next question from a random country, or an unanswered one
        private void GenerateCurrentQuestion(int QuestionIndex, Dictionary<string, object> SelectedQuestion)
        {
            // Every listed key must exist in the dictionary, or the indexer throws
            // KeyNotFoundException. FlyTo is not assigned here, so it keeps whatever value the
            // previous question left.
            CurrentQuestion.Index = QuestionIndex;
            CurrentQuestion.Country = SelectedQuestion["Country"].ToString();
            CurrentQuestion.Continent = SelectedQuestion["Continent"].ToString();
            CurrentQuestion.QuestionText = SelectedQuestion["Question"].ToString();
            CurrentQuestion.CorrectAnswer = SelectedQuestion["CorrectAnswer"].ToString();
            CurrentQuestion.WrongAnswer1 = SelectedQuestion["WrongAnswer1"].ToString();
            CurrentQuestion.WrongAnswer2 = SelectedQuestion["WrongAnswer2"].ToString();
            CurrentQuestion.WrongAnswer3 = SelectedQuestion["WrongAnswer3"].ToString();
            CurrentQuestion.SuccessText = SelectedQuestion["SuccessText"].ToString();
        }


        //MODIFIES: CurrentQuestion
        //EFFECTS: Generates a new (not displayed) current question for a flag for craigs game
        private void GenerateFlagQuestion(string SelectedFlag)
        {
            // The wrong answers are drawn from a copy of the player's conquered countries, without
            // the correct flag and without French Guiana. After those are removed, at least three
            // names must remain for the three picks.
            List<string> FlagNames = new List<string>(Player.ConqueredCountries);
            FlagNames.Remove(SelectedFlag);
            if (FlagNames.Contains("French Guiana")) { FlagNames.Remove("French Guiana"); }
            // The index is -1 because this question is built here rather than taken from the
            // indexed question set passed to GenerateCurrentQuestion.
            CurrentQuestion.Index = -1;
            CurrentQuestion.Country = SelectedFlag;
            CurrentQuestion.Continent = map.countries[map.GetCountryIndex(SelectedFlag)].continent;
            CurrentQuestion.QuestionText = string.Empty;
            CurrentQuestion.CorrectAnswer = SelectedFlag;
            // Each pick is removed before the next one, so the three wrong flags are all
            // different.
            CurrentQuestion.WrongAnswer1 = FlagNames[UnityEngine.Random.Range(0, FlagNames.Count())];
            FlagNames.Remove(CurrentQuestion.WrongAnswer1);
            CurrentQuestion.WrongAnswer2 = FlagNames[UnityEngine.Random.Range(0, FlagNames.Count())];
            FlagNames.Remove(CurrentQuestion.WrongAnswer2);
            CurrentQuestion.WrongAnswer3 = FlagNames[UnityEngine.Random.Range(0, FlagNames.Count())];
            FlagNames.Remove(CurrentQuestion.WrongAnswer3);
            CurrentQuestion.SuccessText = string.Empty;
        }

        //MODIFIES: CurrentQuestion
        //EFFECTS: Generates a new (not displayed) current question for capitals for craigs game
        private void GenerateCapitalQuestion(string SelectedCapitalCountry)
        {
            // Three distinct other conquered countries are picked, and each is then mapped to its
            // capital. At least three conquered countries besides the selected one are required.
            List<string> CountryNames = new List<string>(Player.ConqueredCountries);
            CountryNames.Remove(SelectedCapitalCountry);
            string WrongAnswer1 = CountryNames[UnityEngine.Random.Range(0, CountryNames.Count())];
            CountryNames.Remove(WrongAnswer1);
            string WrongAnswer2 = CountryNames[UnityEngine.Random.Range(0, CountryNames.Count())];
            CountryNames.Remove(WrongAnswer2);
            string WrongAnswer3 = CountryNames[UnityEngine.Random.Range(0, CountryNames.Count())];
            CurrentQuestion.Index = -1;
            CurrentQuestion.Country = SelectedCapitalCountry;
            CurrentQuestion.Continent = map.countries[map.GetCountryIndex(SelectedCapitalCountry)].continent;
            CurrentQuestion.QuestionText = string.Empty;
            CurrentQuestion.CorrectAnswer = GetCapitalFromCountryName(SelectedCapitalCountry);
            CurrentQuestion.WrongAnswer1 = GetCapitalFromCountryName(WrongAnswer1);
            CurrentQuestion.WrongAnswer2 = GetCapitalFromCountryName(WrongAnswer2);
            CurrentQuestion.WrongAnswer3 = GetCapitalFromCountryName(WrongAnswer3);
            CurrentQuestion.SuccessText = string.Empty;
            // Only the capital question sets FlyTo. The flag question leaves the previous value in
            // place.
            CurrentQuestion.FlyTo = "start";
        }


        //MODIFIES: Game-side Varr
        //EFFECTS: After checking the text, checks if it is correct, updating the game accordingly
        public void PressQuestionButton(int buttonIndex)
        {
            // The pressed index selects its text from ScrambledAnswers, which is compared with the
            // correct answer. The branch that runs then depends on CurrentPhase.
            if (ScrambledAnswers[buttonIndex] == CurrentQuestion.CorrectAnswer)
            {
                // A correct trivia answer gives one intel and routes to TRIVIASUCCESS through the
                // DIALOGUE phase.
                if (CurrentPhase == GamePhases.TRIVIAANSWER)
                {
                    PlayerChangeIntel(1);
                    NextPhase = GamePhases.TRIVIASUCCESS;
                    CurrentPhase = GamePhases.DIALOGUE;
                    // Clears any wrong answers stored for this question index. Dictionary.Remove
                    // on a missing key just returns false.
                    Player.IncorrectTriviaAnswers.Remove(CurrentQuestion.Index);
                    UpdateDialogue(NextPhase);
                    // The disabled colour shows because every answer button is made
                    // non-interactable near the end of this method. The CRAIGMAINPHASE phase keeps
                    // them active instead.
                    ChangeButtonDisabledColor(buttonIndex, ButtonCorrect);
                    ScoreGain(QuestionScore);
                    AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_TRIVIA1);
                    AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_TRIVIA2);
                    AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_TRIVIA3);
                    Player.TriviaCorrectCount++;
                }
                else if (CurrentPhase == GamePhases.FLAGANSWER)
                {
                    // The flag ambience fades over 2 in both the correct and the wrong flag
                    // branch.
                    StartCoroutine(AudioManager.FadeOut("AmbienceFlag", 2f));
                    PlayerChangeIntel(1);
                    NextPhase = GamePhases.FLAGSUCCESS;
                    CurrentPhase = GamePhases.DIALOGUE;
                    Player.CompletedFlags.Add(CurrentQuestion.CorrectAnswer);
                    UpdateDialogue(NextPhase);
                    ChangeButtonDisabledColor(buttonIndex, ButtonCorrect);
                    ScoreGain(QuestionScore);
                    AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_FLAGS1);
                    Player.TriviaCorrectCount++;
                }
                else if (CurrentPhase == GamePhases.CAPITALANSWER)
                {
                    // A correct capital answer gives an army rather than intel, and the country is
                    // recorded as completed.
                    PlayerChangeArmies(1);
                    NextPhase = GamePhases.CAPITALSUCCESS;
                    CurrentPhase = GamePhases.DIALOGUE;
                    Player.CompletedCapitalCountries.Add(CurrentQuestion.Country);
                    UpdateDialogue(NextPhase);
                    ChangeButtonDisabledColor(buttonIndex, ButtonCorrect);
                    ScoreGain(QuestionScore);
                    AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_CAPITALS1);
                    Player.TriviaCorrectCount++;
                }
                else if (CurrentPhase == GamePhases.ENEMYFIGHT)
                {
                    // The wrong-answer history for this enemy question is cleared before
                    // EnemyQuestionResolve conquers the country.
                    Player.IncorrectCountryAnswers.Remove(CurrentQuestion.Index);
                    EnemyQuestionResolve(EnemyQuestionResult.Success);
                    ChangeButtonDisabledColor(buttonIndex, ButtonCorrect);
                    ScoreGain(ConquerScore);
                    AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_DINO);
                    Player.DinoDefeatCount++;
                }
                else if (CurrentPhase == GamePhases.CRAIGMAINPHASE)
                {
                    // When this conquest wins the game, the method returns at once. It skips the
                    // green hit, the sound, the button locking and the final UI refresh, because
                    // CheckForWin already updated the UI and highlighting.
                    ProcessConquerSuccess(true);
                    if (CheckForWin())
                    {
                        AudioManager.Stop("TimerTicking");
                        AnimationManager.QuestionsActive(false);
                        BlitzCraigTimerObj.SetActive(false);
                        return;
                    }
                    UpdateDialogue(GamePhases.CRAIGCORRECT);
                    ScrollDialogue();
                    // The counter counts correct answers in this mode. From the 8th onward, every
                    // further correct answer increments ACH_BLITZ1 again.
                    BlitzAchievementCounter += 1;
                    if (BlitzAchievementCounter >= 8) { AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_BLITZ1); }

                    if (Player.BlitzGame)
                    {
                        // Each correct answer adds 4 to the timer, and the cap below clips it.
                        // With TotalCraigTime 30 and CraigTimer 28, the sum is 32 and is cut to
                        // 30.
                        CraigTimer += 4f;
                        BlitzGameRunCount += 1;
                        // When the run count reaches its total, the run ends. The ticking sound
                        // stops, the camera recentres, the pause dialogue plays and the player
                        // state is saved instead of loading another question.
                        if (BlitzGameRunCount >= BlitzGameRunTotal)
                        {
                            AudioManager.Stop("TimerTicking");
                            CentreCamera(DefaultFlyDuration);
                            CurrentPhase = GamePhases.DIALOGUE;
                            NextPhase = GamePhases.CRAIGPAUSE;
                            UpdateDialogue(GamePhases.CRAIGPAUSE);
                            ScrollDialogue();
                            UpdateHightlighting();
                            SaveLoad.Save(Player);
                        }
                        else { CraigProcessNextQuestion(CraigGetNextCountry(LastConqueredIndex)); }
                        
                        // The green flash goes to whichever timer object matches the current mode.
                        if (Player.FlagMode)
                        {
                            StartCoroutine(BlitzCraigTimerObj_Flag.GetComponent<BlitzRadialTimerManager>().FlashColor(Color.green));
                        }
                        else
                        {
                            StartCoroutine(BlitzCraigTimerObj.GetComponent<BlitzRadialTimerManager>().FlashColor(Color.green));
                        }

                        if (CraigTimer >= Player.TotalCraigTime) { CraigTimer = Player.TotalCraigTime; }
                    }
                    else
                    {
                        // Outside blitz games the next country loads straight away and the timer
                        // is not touched.
                        CraigProcessNextQuestion(CraigGetNextCountry(LastConqueredIndex));
                    }
                    
                }
                else if (CurrentPhase == GamePhases.ASKARMYQUESTION)
                {
                    // Unlike the enemy branch, the phase is set to ASKARMYCORRECT rather than
                    // DIALOGUE when the game is not yet won. AskArmyPause is set only in that
                    // case.
                    ProcessConquerSuccess(false);
                    ChangeButtonDisabledColor(buttonIndex, ButtonCorrect);
                    UpdateDialogue(GamePhases.ASKARMYCORRECT);
                    AnimationManager.QuestionsActive(false);
                    if (!CheckForWin())
                    {
                        AskArmyPause = true;
                        ScrollDialogue();
                        CurrentPhase = GamePhases.ASKARMYCORRECT;
                    }
                    else
                    {
                        CurrentPhase = GamePhases.DIALOGUE;
                    }
                }

                                
                // The green hit and the correct sound play for every correct branch that did not
                // return early.
                Instantiate(GreenHit, Canvas.transform);
                AudioManager.Play("AnswerCorrect");
            }
            else
            {
                if (CurrentPhase == GamePhases.TRIVIAANSWER)
                {
                    NextPhase = GamePhases.TRIVIAFAILURE;
                    CurrentPhase = GamePhases.DIALOGUE;
                    // The first wrong answer for a question index creates its list, and later
                    // wrong answers are added to it.
                    if (Player.IncorrectTriviaAnswers.ContainsKey(CurrentQuestion.Index))
                    {
                        Player.IncorrectTriviaAnswers[CurrentQuestion.Index].Add(ScrambledAnswers[buttonIndex]);
                    }
                    else
                    {
                        Player.IncorrectTriviaAnswers.Add(CurrentQuestion.Index, new List<string> { ScrambledAnswers[buttonIndex] });
                    }
                    UpdateDialogue(NextPhase);
                    ScrollDialogue();
                    // The correct answer is shown in the disabled-correct colour and the chosen
                    // one in the wrong colour. Both appear once the buttons are disabled below.
                    ChangeButtonDisabledColor(FindCorrectQuestionIndexFromScrambled(), ButtonDisabledCorrect);
                    ChangeButtonDisabledColor(buttonIndex, ButtonWrong);
                }
                else if (CurrentPhase == GamePhases.FLAGANSWER)
                {
                    StartCoroutine(AudioManager.FadeOut("AmbienceFlag", 2f));
                    NextPhase = GamePhases.FLAGFAILURE;
                    CurrentPhase = GamePhases.DIALOGUE;
                    UpdateDialogue(NextPhase);
                    ScrollDialogue();
                    ChangeButtonDisabledColor(FindCorrectQuestionIndexFromScrambled(), ButtonDisabledCorrect);
                    ChangeButtonDisabledColor(buttonIndex, ButtonWrong);
                }
                else if (CurrentPhase == GamePhases.CAPITALANSWER)
                {
                    NextPhase = GamePhases.CAPITALFAILURE;
                    CurrentPhase = GamePhases.DIALOGUE;
                    UpdateDialogue(NextPhase);
                    ScrollDialogue();
                    ChangeButtonDisabledColor(FindCorrectQuestionIndexFromScrambled(), ButtonDisabledCorrect);
                    ChangeButtonDisabledColor(buttonIndex, ButtonWrong);
                }
                else if (CurrentPhase == GamePhases.ENEMYFIGHT)
                {
                    if (Player.IncorrectCountryAnswers.ContainsKey(CurrentQuestion.Index))
                    {
                        Player.IncorrectCountryAnswers[CurrentQuestion.Index].Add(ScrambledAnswers[buttonIndex]);
                    }
                    else
                    {
                        Player.IncorrectCountryAnswers.Add(CurrentQuestion.Index, new List<string> { ScrambledAnswers[buttonIndex] });
                    }
                    // A first wrong answer gives Failure. A second one stored under the same
                    // question index gives Overfailure, and the correct answer is revealed. For
                    // example, a miss on a first attempt leaves 1 entry, and a miss when the same
                    // question comes back leaves 2.
                    if (Player.IncorrectCountryAnswers[CurrentQuestion.Index].Count() > 1)
                    {
                        EnemyQuestionResolve(EnemyQuestionResult.Overfailure);
                        ChangeButtonDisabledColor(FindCorrectQuestionIndexFromScrambled(), ButtonDisabledCorrect);
                    }
                    else
                    {
                        EnemyQuestionResolve(EnemyQuestionResult.Failure);
                    }
                    // Shake settings are set on the main camera's ScreenShake component. The same
                    // values are used wherever a wrong answer shakes the screen.
                    Camera.main.GetComponent<ScreenShake>().shakeAmount = 0.2f;
                    Camera.main.GetComponent<ScreenShake>().shakeDuration = 0.4f;
                    ChangeButtonDisabledColor(buttonIndex, ButtonWrong);
                }
                else if (CurrentPhase == GamePhases.CRAIGMAINPHASE)
                {
                    // On a wrong answer, the next country is chosen from the current selection,
                    // whereas a correct answer chooses from the last conquered one. 3 is taken off
                    // the timer here with no lower bound.
                    CraigProcessNextQuestion(CraigGetNextCountry(SelectedCountryIndex));
                    CraigTimer -= 3f;
                    if (Player.FlagMode)
                    {
                        StartCoroutine(BlitzCraigTimerObj_Flag.GetComponent<BlitzRadialTimerManager>().FlashColor(Color.red));
                    }
                    else
                    {
                        StartCoroutine(BlitzCraigTimerObj.GetComponent<BlitzRadialTimerManager>().FlashColor(Color.red));
                    }
                    UpdateDialogue(GamePhases.CRAIGWRONG);
                    ScrollDialogue();
                }
                else if (CurrentPhase == GamePhases.ASKARMYQUESTION)
                {
                    // A wrong ask-army answer costs two armies. The loss check then decides
                    // whether NextPhase becomes GAMELOSE or NEXTCOUNTRY.
                    PlayerChangeArmies(-2);
                    Camera.main.GetComponent<ScreenShake>().shakeAmount = 0.2f;
                    Camera.main.GetComponent<ScreenShake>().shakeDuration = 0.4f;
                    ChangeButtonDisabledColor(buttonIndex, ButtonWrong);
                    UpdateDialogue(GamePhases.ASKARMYFAILURE);
                    if (CheckForLoss())
                    {
                        NextPhase = GamePhases.GAMELOSE;
                        UpdateDialogue(GamePhases.GAMELOSE);
                    }
                    else
                    {
                        UpdateDialogue(GamePhases.NEXTCOUNTRY);
                        NextPhase = GamePhases.NEXTCOUNTRY;
                    }
                    CurrentPhase = GamePhases.DIALOGUE;
                }
                // Every wrong branch breaks the score multiplier and plays the incorrect sound.
                MultiplierBreak();
                AudioManager.Play("AnswerIncorrect");
            }

            // The CRAIGMAINPHASE phase already loaded its next question above, so its buttons and
            // selection stay live. Every other phase locks the answers and clears the selection.
            if (CurrentPhase != GamePhases.CRAIGMAINPHASE)
            {
                foreach (GameObject AnswerButton in AnswerButtonList)
                {
                    AnswerButton.GetComponent<Button>().interactable = false;
                }
                ResetSelectedCountry();
            }

            UpdateHightlighting();
            UpdateUI();
        }


        //MODIFIES: Game-side Varr
        //EFFECTS: After checking the image, checks if it is correct, updating the game accordingly
        public void PressFlagQuestionButton(Image flag)
        {
            // Flag sprites are named after their country, so the sprite name is compared directly
            // with the correct answer.
            if (flag.sprite.name == CurrentQuestion.CorrectAnswer)
            {
                // The FlagMultiData entry for this country is removed. If Find returns null,
                // List.Remove just returns false.
                Player.FlagMultiData.Remove(Player.FlagMultiData.Find(i => i.Country == CurrentQuestion.CorrectAnswer));
                foreach (GameObject FlagButton in FlagAnswerButtonList)
                {
                    FlagButton.GetComponent<Button>().interactable = false;
                }
                flag.transform.parent.GetComponent<Button>().enabled = false;

                // An enemy country answered by flag is only half conquered. It joins
                // HalfEnemyCountries and moves on to the enemy question without a dialogue update
                // here. Other countries go to SUCCESS.
                if (Player.EnemyCountries.Contains(SelectedCountryName))
                {
                    Player.HalfEnemyCountries.Add(SelectedCountryName);
                    NextPhase = GamePhases.ENEMYQUESTION;
                }
                else
                {
                    NextPhase = GamePhases.SUCCESS;
                    UpdateDialogue(NextPhase);
                }
                CurrentPhase = GamePhases.DIALOGUE;
                ScrollDialogue();
            }
            else
            {
                // The wrong flag is stored in the selected country's FlagMultiData entry, the list
                // that UseIntel also adds to. That button alone is disabled, so the player can try
                // again.
                Player.FlagMultiData.Find(f => f.Country == SelectedCountryName).DisabledCountries.Add(flag.sprite.name);
                flag.transform.parent.gameObject.GetComponent<Button>().interactable = false;
                PlayerChangeArmies(-1);
                // Both branches set NextPhase to FAILURE. Only the dialogue shown differs for
                // enemy countries.
                if (Player.EnemyCountries.Contains(SelectedCountryName))
                {
                    NextPhase = GamePhases.FAILURE;
                    UpdateDialogue(GamePhases.ENEMYFAILURE);
                }
                else
                {
                    NextPhase = GamePhases.FAILURE;
                    UpdateDialogue(GamePhases.FAILURE);
                }
                // A loss overrides the failure phase and dialogue set just above.
                if (CheckForLoss())
                {
                    NextPhase = GamePhases.GAMELOSE;
                    UpdateDialogue(GamePhases.GAMELOSE);
                }
                CurrentPhase = GamePhases.DIALOGUE;
                ScrollDialogue();
                Camera.main.GetComponent<ScreenShake>().shakeAmount = 0.2f;
                Camera.main.GetComponent<ScreenShake>().shakeDuration = 0.4f;
                AudioManager.Play("AnswerIncorrect");
                MultiplierBreak();
            }
            UpdateHightlighting();
            UpdateUI();
        }


        //MODIFIES: Game-side Varr
        //EFFECTS: After checking the image, checks if it is correct, updating the game accordingly
        public void PressFlagQuestionButton_Blitz(Image flag)
        {
            // Mirrors the CRAIGMAINPHASE branch of PressQuestionButton with some differences. A
            // correct answer adds 3 to the timer instead of 4. At the end of a run the phase is
            // set directly to CRAIGPAUSE and the selection is cleared. A win does not hide
            // BlitzCraigTimerObj.
            if (flag.sprite.name == CurrentQuestion.CorrectAnswer)
            {
                AudioManager.Play("AnswerCorrect");
                ProcessConquerSuccess(true);
                if (CheckForWin())
                {
                    AudioManager.Stop("TimerTicking");
                    AnimationManager.QuestionsActive(false);
                    return;
                }

                UpdateDialogue(GamePhases.CRAIGCORRECT);
                ScrollDialogue();
                BlitzAchievementCounter += 1;
                if (BlitzAchievementCounter >= 8) { AchievementManager.Instance.IncrementAchievement(AchievementID.ACH_BLITZ1); }
                if (Player.BlitzGame)
                {
                    CraigTimer += 3f;
                    BlitzGameRunCount += 1;
                    if (BlitzGameRunCount >= BlitzGameRunTotal)
                    {
                        AudioManager.Stop("TimerTicking");
                        CentreCamera(DefaultFlyDuration);
                        CurrentPhase = GamePhases.CRAIGPAUSE;
                        UpdateDialogue(GamePhases.CRAIGPAUSE);
                        ScrollDialogue();
                        ResetSelectedCountry();
                        SaveLoad.Save(Player);
                    }
                    else { CraigProcessNextQuestion(CraigGetNextCountry(LastConqueredIndex)); }
                    if (Player.FlagMode)
                    {
                        StartCoroutine(BlitzCraigTimerObj_Flag.GetComponent<BlitzRadialTimerManager>().FlashColor(Color.green));
                    }
                    else
                    {
                        StartCoroutine(BlitzCraigTimerObj.GetComponent<BlitzRadialTimerManager>().FlashColor(Color.green));
                    }

                    if (CraigTimer >= Player.TotalCraigTime) { CraigTimer = Player.TotalCraigTime; }
                }
                else
                {
                    CraigProcessNextQuestion(CraigGetNextCountry(LastConqueredIndex));
                }
            }
            else
            {
                // A wrong flag loads the next country from the current selection and takes 3 off
                // the timer.
                CraigProcessNextQuestion(CraigGetNextCountry(SelectedCountryIndex));
                CraigTimer -= 3f;
                if (Player.FlagMode)
                {
                    StartCoroutine(BlitzCraigTimerObj_Flag.GetComponent<BlitzRadialTimerManager>().FlashColor(Color.red));
                }
                else
                {
                    StartCoroutine(BlitzCraigTimerObj.GetComponent<BlitzRadialTimerManager>().FlashColor(Color.red));
                }
                UpdateDialogue(GamePhases.CRAIGWRONG);
                ScrollDialogue();
                AudioManager.Play("AnswerIncorrect");
                MultiplierBreak();
            }
            UpdateHightlighting();
            UpdateUI();
        }
    #endregion

    #region QuestionFunctions
        //MODIFIES: None
        //EFFECTS: Finds the index of the correct question in the scrambled answers
        private int FindCorrectQuestionIndexFromScrambled()
        {
            // Assumes exactly four answers. If none matches, it logs the error and returns 0, so
            // callers colour the first button.
            for (int i= 0; i<4; i++)
            {
                if (ScrambledAnswers[i] == CurrentQuestion.CorrectAnswer)
                {
                    return i;
                }
            }
            Debug.Log("Error in findcorrectquestionindex");
            return 0;
        }


        //MODIFIES: Answer Buttons
        //EFFECTS: Changes the disabled colour of given buttons
        private void ChangeButtonDisabledColor(int buttonIndex, Color newColor)
        {
            Button TempButton = AnswerButtonList[buttonIndex].GetComponent<Button>();
            // ColorBlock is a struct, so the edited copy has to be assigned back to the button's
            // colors for the change to apply.
            ColorBlock cb = TempButton.colors;
            cb.disabledColor = newColor;
            TempButton.colors = cb;
        }
    #endregion


    #region EnemyCountryFunctions
        //MODIFIES: Enemy countries, info panels
        //EFFECTS: Resolves an enemy country question
        private void EnemyQuestionResolve(EnemyQuestionResult result)
        {
            // The enemy intel button is hidden for every outcome.
            UseIntelOnEnemyButton.SetActive(false);
            if (result == EnemyQuestionResult.Success)
            {
                // On success the country is conquered. If that wins the game, the method returns
                // before CreateDinoDelay and the phase change, leaving the phases CheckForWin set.
                UpdateDialogue(GamePhases.ENEMYQUESTIONSUCCESS);
                ProcessConquerSuccess(false);
                if (!CheckForWin())
                {
                    UpdateDialogue(GamePhases.NEXTCOUNTRY);
                    NextPhase = GamePhases.NEXTCOUNTRY;
                }
                else { return; }
            }
            else
            {
                // Both Failure and Overfailure cost one army.
                PlayerChangeArmies(-1);
                UpdateDialogue(GamePhases.ENEMYQUESTIONFAILURE);
                if (result == EnemyQuestionResult.Failure)
                {

                    // After a single failure the country becomes selectable again, so the enemy
                    // question can be retried.
                    SelectableCountries.Add(SelectedCountryName);
                   
                }
                else if (result == EnemyQuestionResult.Overfailure)
                {
                    // After Overfailure the country is conquered anyway, but with the over-failure
                    // dialogue.
                    ProcessConquerSuccess(false);
                    UpdateDialogue(GamePhases.ENEMYOVERFAILURE);
                    if (!CheckForWin())
                    {
                        NextPhase = GamePhases.NEXTCOUNTRY;
                    }
                    else { return; }
                }
                
                // The loss check runs for both failure kinds and can replace the NEXTCOUNTRY
                // outcome with GAMELOSE.
                if (CheckForLoss())
                {
                    NextPhase = GamePhases.GAMELOSE;
                    UpdateDialogue(GamePhases.GAMELOSE);
                }
                else
                {
                    UpdateDialogue(GamePhases.NEXTCOUNTRY);
                    NextPhase = GamePhases.NEXTCOUNTRY;
                }
            }
            CreateDinoDelay();
            CurrentPhase = GamePhases.DIALOGUE;
            
        }

        private void CreateDinoDelay(bool newGame = false)
        {
            // The countdown is reset only for a new game or when no enemy or half-enemy countries
            // remain. It is 2 in continent games and 5 otherwise, and is left as is in every other
            // case.
            if (newGame || (Player.EnemyCountries.Count + Player.HalfEnemyCountries.Count < 1)) {
                if (Player.IsContinentGame) { Player.EnemyReturnCountdown = 2; }
                else { Player.EnemyReturnCountdown = 5; }
            }
        }
    #endregion

    #region SuperweaponFunctions
        //MODIFIES: Game var
        //EFFECTS: Prepares the game to user the superweapon against an enemy country
        public void UseSuperWeaponButton()
        {
            // The cursor hotspot is offset by 25,25 from the texture's corner. ForceSoftware draws
            // the cursor in software.
            Vector2 cursorOffset = new Vector2(25, 25);
            map.showCursor = true;
            Cursor.SetCursor(AimCursor, cursorOffset, CursorMode.ForceSoftware);
            // The selectable list is replaced by every map country not yet conquered.
            SelectableCountries.Clear();
            foreach (Country c in map.countries)
            {
                if (!Player.ConqueredCountries.Contains(c.name))
                {
                    SelectableCountries.Add(c.name);
                }
            }
            UpdateHightlighting();
            // The aim step starts through the DIALOGUE phase, with SUPERWEAPONAIM queued as the
            // next phase.
            CurrentPhase = GamePhases.DIALOGUE;
            NextPhase = GamePhases.SUPERWEAPONAIM;
            UpdateDialogue(GamePhases.SUPERWEAPONAIM);
            AudioManager.Play("SuperweaponAim");
            ScrollDialogue();
            UpdateUI();
        }
    #endregion

    #region CounterFunctions
        //MODIFIES: Player.Armies
        //EFFECTS: Updates army count and displays a notification
        private void PlayerChangeArmies(int i)
        {
            // The armies tutorial appears the first time armies go down. The flag is stored in
            // PlayerProgress so it is shown only once.
            if (!Manager.PlayerProgress.ArmyTutFlag && i < 0)
            {

                TutorialManager.DisplayTutorial("Armies");
                Manager.PlayerProgress.ArmyTutFlag = true;

            }

            // Nothing limits the count, so 1 army with a change of -2 leaves -1. CheckForLoss
            // treats any value of 0 or below as a loss.
            Player.Armies += i;
            CreateNotificationText("Armies", i);
            // A change of zero plays the decrease animation.
            if (i > 0)
            {
                AnimationManager.PlayStatChangeAnimation(true, "Army");
            }
            else
            {
                AnimationManager.PlayStatChangeAnimation(false, "Army");
            }
        }


        //MODIFIES: Player.Intel
        //EFFECTS: Updates Intel count and displays a notification
        private void PlayerChangeIntel(int i)
        {
            // Intel is not limited either, so spending at zero leaves a negative count.
            Player.Intel += i;
            CreateNotificationText("Intel", i);
            if (i > 0)
            {
                AnimationManager.PlayStatChangeAnimation(true, "Intel");
            }
            else
            {
                AnimationManager.PlayStatChangeAnimation(false, "Intel");
            }
        }


        //MODIFIES: Player.Armies & Player.Intel
        //EFFECTS: Updates both resources and displays a notification
        private void PlayerGainBoth(int i)
        {
            // Both resources change by the same amount, and the increase animation plays whatever
            // the sign.
            Player.Intel += i;
            Player.Armies += i;
            CreateNotificationText("Intel", i);
            CreateNotificationText("Armies", i);
            AnimationManager.PlayStatChangeAnimation(true, "Both");
        }


        //MODIFIES: Resource Text Notifications
        //EFFECTS: Checks if an existing notification is active, and changes it if so, otherwise creates a new once
        private void CreateNotificationText(string statType, int statChange, string replacementMessage = "")
        {
            // FindGameObjectsWithTag returns only active objects, so notifications that are
            // already gone are not considered.
            foreach(GameObject obj in GameObject.FindGameObjectsWithTag("FadingText"))
            {
                TextMeshProUGUI text = obj.GetComponent<TextMeshProUGUI>();
                // A notification for the same stat is reused only while it is still mostly
                // visible, with alpha above 0.8.
                if (text.text.Contains(statType) && text.color.a > 0.8f)
                {
                    // The first signed integer in the text is taken and the new change is added to
                    // it. For example, "Intel +1" plus 1 gives 2, so the text becomes "Intel +2".
                    // "Armies +1" with a change of -2 gives -1, shown as "Armies -1", because the
                    // sign comes from the number.
                    int x = int.Parse(Regex.Match(text.text, @"-?\d+").Value) + statChange;
                    if (x > 0)
                    {
                        statType += " +";
                    }
                    else
                    {
                        statType += " ";
                    }
                    // A replacement message replaces the stat label in the merged text.
                    if (replacementMessage.Length > 0) { statType = replacementMessage + " "; }
                    
                    text.text = statType + x;
                    return;
                }
            }
            {
                // A new notification sits to the right of its HUD counter, offset by the width of
                // "99", or "9999" for the score. Any other stat type spawns at the origin in
                // white.
                Vector3 SpawnLocation = new Vector3();
                Color TextColour = new Color(1f, 1f, 1f);
                if (statType == "Armies") 
                { 
                    Vector3 ArmyPos = ArmiesHUD.transform.localPosition;
                    Vector2 ArmyVect = ArmiesHUD.GetPreferredValues("99");
                    SpawnLocation = ArmyPos + new Vector3(ArmyVect.x, 0, 0);
                    TextColour = ArmyTextColour;
                }
                else if (statType == "Intel") 
                { 
                    Vector3 IntelPos = IntelHUD.transform.localPosition;
                    Vector2 IntelVect = IntelHUD.GetPreferredValues("99");
                    SpawnLocation = IntelPos + new Vector3(IntelVect.x, 0, 0);
                    TextColour = IntelTextColour;
                }
                else if (statType == "Reparations")
                { 
                    Vector3 ScorePos = ScoreHUD.transform.localPosition;
                    Vector2 ScoreVect = ScoreHUD.GetPreferredValues("9999");
                    SpawnLocation = ScorePos + new Vector3(ScoreVect.x, 0, 0);
                    TextColour = ScoreTextColour;
                }

                if (replacementMessage.Length > 0) { statType = replacementMessage; }

                // Passing false keeps local values, so the localPosition set below is relative to
                // StatsPanel.
                FadingText TempNotification = Instantiate(FadingText, StatsPanel.transform, false).GetComponent<FadingText>();
                if (statChange > 0)
                {
                    statType += " +";
                }
                else
                {
                    statType += " ";
                }
                TempNotification.transform.localPosition = SpawnLocation;
                // A positive change gets a "+" in front of it. Zero and negative values follow a
                // space, so a change of -1 reads "Armies -1".
                TempNotification.Initialise(statType + statChange, TextColour);
            }
        }


        //MODIFIES: Set phase to win
        //EFFECTS: Checks if the player has conquered all the countries
        private bool CheckForWin()
        {
            // The game is won once the conquered list is at least as long as the map's country
            // list. The win dialogue is forced to play, and the camera recentres over 5.
            if (Player.ConqueredCountries.Count >= map.countries.Length)
            {
                Player.GameOver = true;
                ClearDialogue();
                CentreCamera(5f);
                NextPhase = GamePhases.GAMEWIN;
                CurrentPhase = GamePhases.DIALOGUE;
                UpdateDialogue(NextPhase);
                ForcePlayCurrentDialogue();
                UpdateUI();
                UpdateHightlighting();
                
                return true;
            }
            else { return false; }
        }


        //MODIFIES: Set phase to loss
        //EFFECTS: Checks if the player has 0 armies
        private bool CheckForLoss()
        {
            // A loss is any army count of 0 or below. The game is marked over and saved, and
            // callers then set the GAMELOSE phase and dialogue themselves.
            if (Player.Armies <= 0)
            {
                Player.GameOver = true;
                SaveGame();
                return true;
            }
            else { return false; }
        }
    #endregion


}
