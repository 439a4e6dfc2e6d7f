/*
 * Handles the typed-answer part of the geography game, along with a few setup helpers for music,
 * map geodata, the trivia pool and multiple-choice flag questions. Each frame, CountryInput or
 * CountryInputHardcore reads the keyboard and mouse and edits InputText and TextCursorPosition,
 * then redraws through UpdateDisplayedText. Uppercase characters in InputText are locked letters,
 * meaning confirmed or granted ones; typed letters are always stored lowercase, so the two kinds
 * never mix. CheckAnswer compares the finished text with the selected country or capital name and
 * picks the next phase. A single-character mistake only blanks that letter so the player can
 * retype it, while a wrong answer locks every correct letter before the next attempt.
 */
using UnityEngine;
using TMPro;
using WorldMapStrategyKit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class GameLoop : MonoBehaviour {

    /// <summary>
    /// Starts a new random track only after MusicTimer has reached zero, then sets the timer to
    /// that track's length plus an integer gap of 30 to 89 seconds. For a 180-second track the
    /// timer becomes 210 to 269.
    /// </summary>
    private void MusicCheckAndPlay()
    {
        if(MusicTimer <= 0 )
        {
            AudioManager.PlayRandomGameMusic();
            MusicTimer = AudioManager.GetCurrentMusicTrackLength() + Random.Range(30, 90);
        }
    }

    private void LoadGeodata()
    {
        // The asset name is the geodata folder path joined directly to the player's continent file
        // name, with no separator added here.
        string gamePath = map.geodataResourcesPath + Player.ContinentFile;

        // Resources.Load returns null when no TextAsset is at that path, so the next line needs
        // the asset to exist.
        TextAsset myFileCountries = Resources.Load<TextAsset>(gamePath);
        map.SetCountryGeoData(myFileCountries.text);
        map.Redraw(true);
    }

    /// <summary>
    /// Builds the trivia pool for the current game. In a continent game it keeps only the questions
    /// whose "Continent" entry equals the player's continent. Otherwise TriviaQuestions becomes the
    /// same list object as AllTriviaQuestions, not a copy.
    /// </summary>
    private void RefineQuestionsToContinent()
    {
        if(Player.IsContinentGame )
        {
            List<Dictionary<string, object>> newTriviaSet = new List<Dictionary<string, object>>();

            foreach( var question in AllTriviaQuestions )
            {
                // The cast needs each "Continent" value to be a string or null. Any other type
                // throws an InvalidCastException.
                if ((string)question["Continent"] == Player.Continent)
                {
                    newTriviaSet.Add(question);
                }
            }

            TriviaQuestions = newTriviaSet;
        }
        else TriviaQuestions = AllTriviaQuestions;
    }

    /// <summary>
    /// Picks a random country index from 0 to Length-1. An African pick is rolled again only once,
    /// so the second roll can still land in Africa.
    /// </summary>
    private void SetStartingCountry()
    {
        SelectedCountryIndex = Random.Range(0, map.countries.Length);

        if (map.countries[SelectedCountryIndex].continent == "Africa")
            SelectedCountryIndex = Random.Range(0, map.countries.Length);

        SelectedCountryName = map.countries[SelectedCountryIndex].name;
    }

    /// <summary>
    /// Standard (non-hardcore) typing mode. The answer is shown as a fixed-length template with one
    /// slot per non-space character, and the cursor walks through those slots. Enter submits only
    /// when no '_' slot is left.
    /// </summary>
    private void CountryInput( GamePhases selectedPhase )
    {
        if (Player.Hardcore)
        {
            CountryInputHardcore(selectedPhase);
            return;
        }

        string countryName;

        // In capital mode the letters the player types are checked against the capital of the
        // selected country instead of its name.
        if (Player.CapitalMode)
        {
            countryName = GetCapitalFromCountryName(SelectedCountryName);
        }
        else
        {
            countryName = SelectedCountryName;
        }

        // An empty InputText means a new question. For example, "New Zealand" becomes the template
        // "___ _______", keeping spaces so that word breaks show.
        if (InputText.Length <= 0)
        {
            StringBuilder tempNameString = new StringBuilder();

            foreach (char c in countryName)
            {
                if (c != ' ')
                {
                    tempNameString.Append("_");
                }
                else
                {
                    tempNameString.Append(" ");
                }
            }

            InputText = DisplayedText.text = tempNameString.ToString();
            UpdateUI();
            UpdateDisplayedText();

            if (Player.GlobalHints)
            {
                GrantFirstLetter();
            }
        }

        // Input.anyKey stays true while any key or mouse button is held. Releasing everything
        // resets the repeat timer in the final else branch.
        if (Input.anyKey) //Update Input Text
        {
            StringBuilder tempString = new StringBuilder();
            tempString.Append(InputText);

            if ((Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)) && !InputText.Contains('_'))
            {
                CheckAnswer(selectedPhase);
            }

            else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Backspace))
            {
                // Key-repeat gate. The step runs on the first frame of a press, while the timer is
                // still at its default. After that it waits until the held key has counted the
                // timer down past zero, then runs on every frame until all keys are released.
                if (BackSpaceTimer == BackSpaceTimerDefault || BackSpaceTimer <= 0f)
                {                   
                    if (TextCursorPosition > 0)
                    {
                        TextCursorPosition--;
                        
                        // Moves back over spaces so the cursor always lands on a letter slot. The
                        // loop stops at index 0.
                        while (tempString[TextCursorPosition] == ' ' && TextCursorPosition > 0)
                            TextCursorPosition--;

                        // Left arrow only moves the cursor. Backspace also clears the slot back to
                        // '_', but locked uppercase letters cannot be erased.
                        if (Input.GetKey(KeyCode.Backspace) && !char.IsUpper(tempString[TextCursorPosition]))
                        {
                            // Replace with a start index and a count of 1 changes just the
                            // character at the cursor position.
                            tempString.Replace(tempString[TextCursorPosition], '_', TextCursorPosition, 1);
                        }
                        InputText = tempString.ToString();
                    }
                }

                BackSpaceTimer -= Time.deltaTime;

                UpdateDisplayedText();
      
            }
            else if ((Input.GetKeyDown(KeyCode.RightArrow) || Input.inputString != string.Empty) && TextCursorPosition < countryName.Length)
            {
                if (Input.inputString != string.Empty && char.IsLetter(Input.inputString[0]))
                {
                    char letter = char.ToLower(Input.inputString[0]);

                    // Locked letters and spaces are never overwritten, but the cursor still
                    // advances past them.
                    if (!char.IsUpper(tempString[TextCursorPosition]) && tempString[TextCursorPosition] != ' ')
                    {
                        tempString.Replace(tempString[TextCursorPosition], letter, TextCursorPosition, 1);
                    }
                    TextCursorPosition++;
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    TextCursorPosition++;
                }

                // After advancing, the cursor moves past any spaces. In "new zealand", typing 'w'
                // at index 2 puts the cursor on index 3, a space, so it jumps to 4.
                if (TextCursorPosition < tempString.Length - 1)
                {
                    //Skip over spaces when advancing text cursor
                    while (TextCursorPosition < countryName.Length && tempString[TextCursorPosition] == ' ')
                    {
                        TextCursorPosition++;
                    }
                    
                }

                InputText = tempString.ToString();

                UpdateDisplayedText();
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // A left click inside the text rectangle moves the cursor to the clicked
                // character. The null camera argument matches a screen-space overlay canvas.
                if (TMP_TextUtilities.IsIntersectingRectTransform
                    (DisplayedText.rectTransform, Input.mousePosition, null))
                {
                    TextCursorPosition = TMP_TextUtilities.GetCursorIndexFromPosition(DisplayedText, Input.mousePosition, null);

                    UpdateDisplayedText();
                }
            }
        }
        else
        {
            BackSpaceTimer = BackSpaceTimerDefault;
        }
    }

    /// <summary>
    /// Hardcore typing mode has no template. The text starts as a single space, grows as letters
    /// are typed or appended, and may also contain typed spaces. The cursor cannot go past index
    /// 32.
    /// </summary>
    private void CountryInputHardcore( GamePhases selectedPhase )
    {
        if (InputText.Length <= 0)
        {
            InputText = DisplayedText.text = " ";
            UpdateUI();
            UpdateDisplayedText();

            if (Player.GlobalHints)
            {
                GrantFirstLetter();
            }

        }

        if (Input.anyKey) //Update Input Text
        {
            StringBuilder tempString = new StringBuilder();
            tempString.Append(InputText);

            // Enter always submits here. When locked letters exist, only trailing spaces are
            // trimmed, so leading spaces keep the locked letters at their original indexes.
            // Otherwise both ends are trimmed, and the cursor then moves to the end.
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
            {
                if (InputText.Any(char.IsUpper))
                {
                    InputText = InputText.TrimEnd();
                }
                else
                {
                    InputText = InputText.Trim();
                }

                TextCursorPosition = InputText.Length;

                CheckAnswer(selectedPhase);
            }


            else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Backspace))
            {
                // Uses the same key-repeat gate as the standard mode. Unlike the standard mode,
                // the cursor does not skip over spaces.
                if (BackSpaceTimer == BackSpaceTimerDefault || BackSpaceTimer <= 0f)
                {
                    if (TextCursorPosition > 0)
                    {
                        TextCursorPosition--;

                        if (Input.GetKey(KeyCode.Backspace) && !char.IsUpper(tempString[TextCursorPosition]))
                        {
                            // Deleting would shift every later character left. So when a locked
                            // uppercase letter sits after the cursor, the character is replaced
                            // with a space instead. For example, deleting the 'c' in "cAnada"
                            // gives " Anada", while deleting the 'a' at index 5 of "canada" gives
                            // "canad".
                            bool shiftHold = false;

                            for (int c = 0; c < tempString.Length; c++)
                            {
                                if (c > TextCursorPosition && char.IsUpper(tempString[c]))
                                {
                                    shiftHold = true;
                                    break;
                                }
                            }

                            if (shiftHold)
                            {
                                tempString.Replace(tempString[TextCursorPosition], ' ', TextCursorPosition, 1);
                            }
                            else
                            {
                                tempString.Remove(TextCursorPosition, 1);
                            }
                        }

                        InputText = tempString.ToString();
                    }
                }

                BackSpaceTimer -= Time.deltaTime;

                UpdateDisplayedText();
            }
            else if ((Input.GetKeyDown(KeyCode.RightArrow) || (Input.inputString != string.Empty && (char.IsLetter(Input.inputString[0]) || Input.inputString[0] == ' '))) && TextCursorPosition < 32)
            {
                // Right arrow only moves within the existing text. It returns early so that no
                // character is written.
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    if (InputText.Length > TextCursorPosition)
                    {
                        TextCursorPosition++;
                        InputText = tempString.ToString();
                        UpdateDisplayedText();
                    }

                    return;
                }


                char letter;

                //Special exception for ' ' char
                if (Input.inputString != string.Empty && Input.inputString[0] == ' ')
                {
                    letter = ' ';
                }
                else
                {
                    // This branch is reached only when the first typed character is a letter,
                    // since right arrow has already returned. The letter is lowercased so it
                    // cannot be confused with a locked letter.
                    letter = char.ToLower(Input.inputString[0]);
                }


                // Inside the text the character at the cursor is overwritten, unless it is locked.
                // At the end the character is appended, which grows the string.
                if (InputText.Length > TextCursorPosition)
                {
                    if (!char.IsUpper(tempString[TextCursorPosition]))
                    {
                        tempString.Replace(tempString[TextCursorPosition], letter, TextCursorPosition, 1);
                    }

                }
                else
                {
                    tempString.Append(letter);
                }

                TextCursorPosition++;

                InputText = tempString.ToString();

                UpdateDisplayedText();
            }
            else if (Input.GetMouseButtonDown(0))
            {
                if (TMP_TextUtilities.IsIntersectingRectTransform
                     (DisplayedText.rectTransform, Input.mousePosition, null))
                {
                    TextCursorPosition = TMP_TextUtilities.GetCursorIndexFromPosition(DisplayedText, Input.mousePosition, null);

                    UpdateDisplayedText();
                }
            }
        }
        else
        {
            BackSpaceTimer = BackSpaceTimerDefault;
        }

    }

    /// <summary>
    /// Draws two overlaid monospaced TextMeshPro labels. DisplayedText shows the letters, with
    /// locked letters in solid green before the cursor and translucent green after it.
    /// DisplayedTextCursor holds the same characters made invisible by an alpha tag, plus a visible
    /// '|' at the cursor. Both use a 3em mspace, so the bar lines up with the matching letter cell.
    /// </summary>
    public void UpdateDisplayedText()
    {

        if (InputText.Length > 0)
        {
            // Substring needs TextCursorPosition to be between 0 and InputText.Length. Otherwise
            // it throws ArgumentOutOfRangeException.
            string textBeforeCursor = InputText.Substring(0, TextCursorPosition);
            string textAfterCursor = InputText.Substring(TextCursorPosition);
            // The pattern matches only ASCII uppercase letters, so only those get the green color
            // tags.
            textBeforeCursor = Regex.Replace(textBeforeCursor, "[A-Z]", match => "<color=#00FF00>" + match + "<color=\"white\">");
            textAfterCursor = Regex.Replace(textAfterCursor, "[A-Z]", match => "<color=#00FF0099>" + match + "<color=\"white\">");

            string textAfterRicher = textBeforeCursor + textAfterCursor;

            textAfterRicher = "<color=\"white\">" + textAfterRicher;


            DisplayedText.text = "<mspace=3.0em>" + textAfterRicher + "</mspace>";
        }
        else
        {
            DisplayedText.text = string.Empty;
        }

        var sbc = new StringBuilder();
        sbc.Append(InputText);

        // Only the iteration where i equals the cursor does anything. It swaps the one character
        // at the cursor for a visible bar followed by a tag that hides the rest again.
        for (int i = 0; i < InputText.Count(); i++)
        {
            if (i == TextCursorPosition)
            {
                sbc.Replace(InputText[TextCursorPosition].ToString(), "<alpha=#FF>|<alpha=#00>", TextCursorPosition, 1);
            }
        }

        // When the cursor sits just past the last character, the bar is appended after one more
        // cell: a normal space in standard mode, a non-breaking space in hardcore. A cursor at 0
        // gets no appended bar.
        if( !Player.Hardcore && TextCursorPosition > 0 && TextCursorPosition == sbc.Length)
        {
            sbc.Append("<alpha=#FF> |<alpha=#00>");
        }
        else if(Player.Hardcore && TextCursorPosition > 0 && TextCursorPosition >= sbc.Length)
        {
            sbc.Append("\u00A0<alpha=#FF>|<alpha=#00>");
        }

        sbc.Insert(0, "<alpha=#00>");

        DisplayedTextCursor.text = "<mspace=3.0em>" + sbc.ToString() + "</mspace>";
        // Both rectangles take the letters' preferred size plus 60 by 10 of padding, so the cursor
        // overlay keeps the same bounds as the text.
        DisplayedText.rectTransform.sizeDelta = DisplayedText.GetPreferredValues() + new Vector2(60, 10);
        DisplayedTextCursor.rectTransform.sizeDelta = DisplayedText.rectTransform.sizeDelta;
    }

    /// <summary>
    /// Redraws DisplayedText by comparing InputText with newChars position by position. Characters
    /// that equal newChars are hidden, differing uppercase ones show green, differing lowercase
    /// ones show white, and anything else becomes a space. newChars must be at least as long as
    /// InputText.
    /// </summary>
    private void UpdateDisplayedTextInvisible( string newChars )
    {
        StringBuilder sbc = new StringBuilder();

        for (int i = 0; i < InputText.Length; i++)
        {
            if (InputText[i] == newChars[i])
            {
                sbc.Append($"<alpha=#00>{InputText[i]}<alpha=#FF>");
            }
            else if (char.IsUpper(InputText[i]))
            {
                sbc.Append($"<alpha=#FF><color=#00FF00>{InputText[i]}<alpha=#00>");
            }
            else if (char.IsLower(InputText[i]))
            {
                sbc.Append($"<alpha=#FF><color=#FFFFFF>{InputText[i]}<alpha=#00>");
            }
            else sbc.Append(' ');
        }

        DisplayedText.text = "<mspace=3.0em><alpha=#00>" + sbc.ToString() + "</mspace>";
    }

    /// <summary>
    /// Coroutine that redraws after the delay, then submits automatically if the locked letters
    /// alone spell the answer. Removing lowercase letters keeps uppercase letters, spaces and
    /// underscores. For example, "NEW ZEALAND" is unchanged and matches "New Zealand" ignoring
    /// case, so it is submitted with whatever CurrentPhase is when the coroutine resumes.
    /// </summary>
    private IEnumerator UpdateDisplayedText_Delayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        UpdateDisplayedText();

        string nameToCheck = SelectedCountryName;

        if (Player.CapitalMode)
        {
            nameToCheck = GetCapitalFromCountryName(SelectedCountryName);
        }

        string trimmedText = Regex.Replace(InputText, "[a-z]", string.Empty);

        if (string.Equals(trimmedText.Trim(), nameToCheck, StringComparison.OrdinalIgnoreCase))
        {
            TextCursorPosition = 0;
            InputText = trimmedText;
            CheckAnswer(CurrentPhase);
        }
    }

    /// <summary>
    /// Has three outcomes. A case-insensitive exact match is correct. A single-character difference
    /// (DetectTypo) outside a revolt answer lets the player fix that letter. Anything else is a
    /// failure that costs one army and locks the correct letters for the next try. Every path ends
    /// by redrawing the text and the UI.
    /// </summary>
    private void CheckAnswer( GamePhases selectedPhase )
    {
        int TypoIndex;
        string nameToCheck;

        if (Player.CapitalMode)
        {
            nameToCheck = GetCapitalFromCountryName(SelectedCountryName);
        }
        else
        {
            nameToCheck = SelectedCountryName;
        }

        if (string.Equals(InputText, nameToCheck, StringComparison.OrdinalIgnoreCase))
        {
            // An enemy country takes precedence over the revolt check. A correct answer marks it
            // half-taken and leads to a further enemy question, without playing the success sound
            // here.
            if (Player.EnemyCountries.Contains(SelectedCountryName))
            {
                Player.HalfEnemyCountries.Add(SelectedCountryName);
                NextPhase = GamePhases.ENEMYQUESTION;
            }
            else if (selectedPhase == GamePhases.REVOLTANSWER)
            {
                AudioManager.Play("AnswerCorrect");
                NextPhase = GamePhases.REVOLTSUCCESS;
                UpdateDialogue(GamePhases.REVOLTSUCCESS);
                ScoreGain(QuestionScore);
            }
            else
            {
                NextPhase = GamePhases.SUCCESS;
                UpdateDialogue(NextPhase);
            }

            UpdateDisplayedText();
            // Spawns a copy of the TextInput prefab under the HUD with EvaporatingText added,
            // before ResetInputText clears the real input.
            GameObject textInput = Instantiate(TextInput, GameHUD.transform);
            textInput.AddComponent<EvaporatingText>();

            CurrentPhase = GamePhases.DIALOGUE;
            ScrollDialogue();

            ResetInputText();
        }
        else if ((TypoIndex = DetectTypo(InputText, nameToCheck)) != -1 && selectedPhase != GamePhases.REVOLTANSWER)
        {
            //Spell-check
            char[] inputArray = InputText.ToCharArray();

            if (Player.Hardcore)
            {
                // In hardcore the typo index can equal the input length, for example "per" against
                // "peru" gives 3. In that case nothing is blanked and the cursor just moves to the
                // end for the missing letter.
                if (TypoIndex < inputArray.Length)
                {
                    inputArray[TypoIndex] = ' ';
                }
            }
            else
            {
                // In standard mode the template keeps the input the same length as the name, so
                // the index always falls inside the array.
                inputArray[TypoIndex] = '_';
            }

            InputText = new string(inputArray);
            TextCursorPosition = TypoIndex;
            UpdateDialogue(GamePhases.TYPOENTERED);
            ScrollDialogue();
        }
        else
        {
            PlayerChangeArmies(-1);
            AudioManager.Play("AnswerIncorrect");

            // Enemy countries show the ENEMYFAILURE dialogue but still move on to the plain
            // FAILURE phase.
            if (Player.EnemyCountries.Contains(SelectedCountryName))
            {
                NextPhase = GamePhases.FAILURE;
                UpdateDialogue(GamePhases.ENEMYFAILURE);
            }
            else if (selectedPhase == GamePhases.REVOLTANSWER)
            {
                NextPhase = GamePhases.REVOLTFAILURE;
                UpdateDialogue(GamePhases.REVOLTFAILURE);
            }
            else
            {
                NextPhase = GamePhases.FAILURE;
                UpdateDialogue(GamePhases.FAILURE);
            }


            CurrentPhase = GamePhases.DIALOGUE;
            ScrollDialogue();

            StringBuilder textMatchup = new StringBuilder();
            StringBuilder incorrectLetters = new StringBuilder();

            // Pads the input with spaces to the name's length so the loop below can index
            // InputText by every position of the name.
            while (InputText.Length < nameToCheck.Length)
            {
                InputText += " ";
            }

            textMatchup.Append(InputText);
            incorrectLetters.Append(InputText);

            //Match letters
            for (int i = 0; i < nameToCheck.Length; i++)
            {
                // A typed lowercase letter that matches becomes the name's uppercase letter, which
                // locks it, and it is cleared from the red overlay. For example, "pxrn" against
                // "Peru" gives "PxRn" and the overlay " x n". The blanking below then turns this
                // into "P_R_".
                if (InputText[i] == char.ToLower(nameToCheck[i]))
                {
                    textMatchup.Replace(textMatchup[i], char.ToUpper(nameToCheck[i]), i, 1);
                    incorrectLetters.Replace(incorrectLetters[i], ' ', i, 1);
                }
                else if (char.IsUpper(InputText[i]))
                {
                    incorrectLetters.Replace(incorrectLetters[i], ' ', i, 1);
                }

                // When the last input position is blank, it becomes an underscore hidden by an
                // alpha tag, so the overlay string does not end in a plain space.
                if (i == InputText.Length - 1 && incorrectLetters[i] == ' ')
                {
                    incorrectLetters.Remove(i, 1);
                    incorrectLetters.Append("<alpha=#00>_");
                }

            }

            InputText = textMatchup.ToString();

            if (Player.Hardcore)
            {
                // Hardcore turns unconfirmed letters into spaces and then trims the same way Enter
                // does, so locked letters keep their indexes.
                InputText = Regex.Replace(InputText, "[a-z]", " ");

                if (InputText.Any(char.IsUpper))
                    InputText = InputText.TrimEnd();
                else
                    InputText = InputText.Trim();
            }
            else
            {
                InputText = Regex.Replace(InputText, "[a-z]", "_");
            }
            TextCursorPosition = 0;


            //Spawn visual assistance
            GameObject textInput = Instantiate(TextInput, GameHUD.transform);
            // Spawns a copy of the TextInput prefab carrying WarpingText, and gives it the red
            // monospaced string of wrong letters to show over the input.
            textInput.AddComponent<WarpingText>();
            textInput.GetComponent<WarpingText>().IncorrectLetters = "<mspace=3.0em><color=\"red\">" + incorrectLetters.ToString() + "</mspace>";




            // Sets the main camera's ScreenShake to 0.2 strength for 0.4 seconds, then calls
            // MultiplierBreak.
            Camera.main.GetComponent<ScreenShake>().shakeAmount = 0.2f;
            Camera.main.GetComponent<ScreenShake>().shakeDuration = 0.4f;
            MultiplierBreak();
        }

        UpdateDisplayedText();
        UpdateUI();
    }

    /// <summary>
    /// Returns the index of the only mismatch between input and answer, ignoring case. It returns
    /// -1 when there is no mismatch or when there are two or more. Only same-position differences
    /// count, so "pru" against "peru" gives -1, not a missing-letter typo.
    /// </summary>
    private int DetectTypo( string input, string answer )
    {
        //Converted to an 'int' to act as an index pointer for where the typo occured

        //Not counting case sensitivity as a mistake for input
        input = input.ToLower();
        answer = answer.ToLower();

        int typoCounter = 0;
        int typoLocation = 0;

        StringBuilder sb = new StringBuilder();
        sb.Append(input);

        // A short input is padded with spaces, so a single missing last letter counts as one
        // mismatch. For example, "per" against "peru" returns 3.
        if (input.Length < answer.Length)
        {
            int extraSpaces = answer.Length - input.Length;

            for (int i = 0; i < extraSpaces; i++)
            {
                sb.Append(' ');
            }

            input = sb.ToString();
        }
        else if (input.Length > answer.Length)
        {
            //Each extra character counts as a mistake
            int extraCharacters = input.Length - answer.Length;

            // Each extra character counts as a mistake. With exactly one extra character and
            // nothing else wrong, the result is answer.Length: "perux" against "peru" returns 4.
            typoCounter += extraCharacters;
            typoLocation = answer.Length;
        }

        //Iterate through input and compare each char to the correct string
        for (int i = 0; i < answer.Length; i++)
        {
            if (input[i] != answer[i])
            {
                typoCounter++;
                typoLocation = i;
            }
        }

        if (typoCounter == 1)
        {
            return typoLocation;
        }

        return -1;
    }

    /// <summary>
    /// Rebuilds the answer-button list with four buttons, or six in hardcore, and shows or hides
    /// the fifth and sixth buttons to match.
    /// </summary>
    private void MultiFlagSetup()
    {
        FlagAnswerButtonList.Clear();
        FlagAnswerButtonList.Add(MutliFlag1);
        FlagAnswerButtonList.Add(MutliFlag2);
        FlagAnswerButtonList.Add(MutliFlag3);
        FlagAnswerButtonList.Add(MutliFlag4);
        
        if( Player.Hardcore )
        {
            FlagAnswerButtonList.Add(MutliFlag5);
            FlagAnswerButtonList.Add(MutliFlag6);
            MutliFlag5.SetActive(true);
            MutliFlag6.SetActive(true);
        }
        else
        {
            MutliFlag5.SetActive(false);
            MutliFlag6.SetActive(false);
        }
    }
    /// <summary>
    /// Builds a flag multiple-choice question for the selected country. Wrong answers for a country
    /// are stored in Player.FlagMultiData the first time and reused after that, so repeated
    /// questions offer the same choices. The buttons are then shuffled and button 0 gets the
    /// correct flag, which puts it at a random position.
    /// </summary>
    private void GenerateMultiflagQuestion()
    {
        foreach (Transform button in FlagMultiButtons.transform)
        {
            button.gameObject.GetComponent<Button>().enabled = true;
            button.gameObject.GetComponent<Button>().interactable = true;
        }

        CurrentQuestion.Index = -1;
        CurrentQuestion.Country = SelectedCountryName;
        CurrentQuestion.Continent = map.countries[SelectedCountryIndex].continent;
        CurrentQuestion.QuestionText = string.Empty;
        CurrentQuestion.CorrectAnswer = SelectedCountryName;


        // A non-negative index means this country has stored wrong answers and possibly disabled
        // choices from an earlier question.
        int index = Player.FlagMultiData.FindIndex(f => f.Country == SelectedCountryName);

        if (index >= 0)
        {
            CurrentQuestion.WrongAnswer1 = Player.FlagMultiData[index].IncorrectCountries[0];
            CurrentQuestion.WrongAnswer2 = Player.FlagMultiData[index].IncorrectCountries[1];
            CurrentQuestion.WrongAnswer3 = Player.FlagMultiData[index].IncorrectCountries[2];

            if( Player.Hardcore )
            {
                CurrentQuestion.WrongAnswer4 = Player.FlagMultiData[index].IncorrectCountries[3];
                CurrentQuestion.WrongAnswer5 = Player.FlagMultiData[index].IncorrectCountries[4];
            }
        }
        else
        {
            List<string> distractorCountries = new List<string>();

            foreach (var country in map.countries)
            {
                if (country.continent == CurrentQuestion.Continent)
                {
                    distractorCountries.Add(country.name);
                }
            }

            // Removing each pick keeps all answers distinct. The continent needs at least three
            // other countries, or five in hardcore, or indexing the emptied list throws.
            distractorCountries.Remove(SelectedCountryName);

            CurrentQuestion.WrongAnswer1 = distractorCountries[Random.Range(0, distractorCountries.Count())];

            distractorCountries.Remove(CurrentQuestion.WrongAnswer1);

            CurrentQuestion.WrongAnswer2 = distractorCountries[Random.Range(0, distractorCountries.Count())];

            distractorCountries.Remove(CurrentQuestion.WrongAnswer2);

            CurrentQuestion.WrongAnswer3 = distractorCountries[Random.Range(0, distractorCountries.Count())];

            distractorCountries.Remove(CurrentQuestion.WrongAnswer3);

            if (Player.Hardcore)
            {
                CurrentQuestion.WrongAnswer4 = distractorCountries[Random.Range(0, distractorCountries.Count())];

                distractorCountries.Remove(CurrentQuestion.WrongAnswer4);

                CurrentQuestion.WrongAnswer5 = distractorCountries[Random.Range(0, distractorCountries.Count())];

                distractorCountries.Remove(CurrentQuestion.WrongAnswer5);
            }

            CurrentQuestion.SuccessText = string.Empty;


            Player.FlagMultiData.Add(new FlagMultiValues
            {
                Country = SelectedCountryName,
                IncorrectCountries = new List<string>
                {
                    CurrentQuestion.WrongAnswer1,
                    CurrentQuestion.WrongAnswer2,
                    CurrentQuestion.WrongAnswer3,
                    CurrentQuestion.WrongAnswer4,
                    CurrentQuestion.WrongAnswer5,
                },
                DisabledCountries = new List<string>()
            });
        }

        MultiFlagSetup();

        System.Random rand = new System.Random();
        // Shuffles by sorting on random keys from System.Random, which is separate from
        // UnityEngine.Random.
        FlagAnswerButtonList = FlagAnswerButtonList.OrderBy(c => rand.Next()).ToList();

        // Uses the second Image under each button, counting inactive children. The sprite is
        // loaded from Resources under "Flags/" plus the country name.
        FlagAnswerButtonList[0].transform.GetComponentsInChildren<Image>(true)[1].sprite =
            Resources.Load<Sprite>("Flags/" + SelectedCountryName);

        FlagAnswerButtonList[1].transform.GetComponentsInChildren<Image>(true)[1].sprite =
            Resources.Load<Sprite>("Flags/" + CurrentQuestion.WrongAnswer1);

        FlagAnswerButtonList[2].transform.GetComponentsInChildren<Image>(true)[1].sprite =
            Resources.Load<Sprite>("Flags/" + CurrentQuestion.WrongAnswer2);

        FlagAnswerButtonList[3].transform.GetComponentsInChildren<Image>(true)[1].sprite =
            Resources.Load<Sprite>("Flags/" + CurrentQuestion.WrongAnswer3);

        if( Player.Hardcore )
        {
            FlagAnswerButtonList[4].transform.GetComponentsInChildren<Image>(true)[1].sprite =
            Resources.Load<Sprite>("Flags/" + CurrentQuestion.WrongAnswer4);

            FlagAnswerButtonList[5].transform.GetComponentsInChildren<Image>(true)[1].sprite =
                Resources.Load<Sprite>("Flags/" + CurrentQuestion.WrongAnswer5);
        }

        // The sprite's name is the country name it was loaded by, so stored disabled countries can
        // be matched to buttons and made non-interactable again.
        if (index >= 0 && Player.FlagMultiData[index].DisabledCountries.Count > 0)
        {
            for (int i = 0; i < FlagAnswerButtonList.Count; i++)
            {
                if (Player.FlagMultiData[index].DisabledCountries.Contains(FlagAnswerButtonList[i].transform.GetComponentsInChildren<Image>(true)[1].sprite.name))
                {
                    FlagAnswerButtonList[i].GetComponent<Button>().interactable = false;
                }
                else
                {
                    FlagAnswerButtonList[i].GetComponent<Button>().interactable = true;
                }
            }

        }

        UpdateUI();

    }


}
