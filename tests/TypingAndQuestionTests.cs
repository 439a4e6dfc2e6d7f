/*
 * Plays short games through the Play harness to check answering after a conquest. It covers typing
 * into the letter mask, typos and wrong answers, Hardcore typing, flag picks, choosing the next
 * country, Back and Recentre, Find Remaining, and trivia, flag and capital questions. Private
 * state of Play.Loop, such as the input, cursor, current question and question list, is read
 * through Play.Field, and buttons are found by name through Play.Find. Fixed seeds fix the first
 * country, so tests can assert exact names and masks. Calm runs before conquests whose aftermath
 * must stay predictable, and Choose clicks the next country and waits for the answer phase.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WorldMapStrategyKit;
using Xunit;

namespace Tests
{
    /// <summary>Typing a country or capital, flag mode, choosing the next country, and the questions after a conquest.</summary>
    public class TypingAndQuestionTests
    {
        /// <summary>
        /// Input, Cursor and Current read Play.Loop's fields on each access, so they reflect the
        /// state after the last command.
        /// </summary>
        static string Input => Play.Field<string>(Play.Loop, "InputText");
        static int Cursor => Play.Field<int>(Play.Loop, "TextCursorPosition");
        static Question Current => Play.Field<Question>(Play.Loop, "CurrentQuestion");
        /// <summary>
        /// A typo counts as noticed when the dialogue box shows any one of the
        /// DialogueLines.TypoEntered lines.
        /// </summary>
        static bool TypoNoticed(string screen) => DialogueLines.TypoEntered.Any(l => screen.Contains("DialogueBoxText: " + l));

        /// <summary>Keeps the dino, the war chest introduction and (unless asked for) the questions out of the next conquest.</summary>
        static void Calm(float trivia = -10f)
        {
            // The default of -10 keeps questions away; tests that want a question pass 10.
            Play.Player.TriviaChanceModifier = trivia;
            Play.Player.EnemyReturnCountdown = 99;
            Play.Player.HasEncounteredUpgrade = true;
        }

        static void Choose(Play play, string country)
        {
            // The tutorial is closed first only when its canvas is enabled.
            if (Play.Find("TutorialCanvas").GetComponent<Canvas>().enabled) play.Run("click CloseTutorial");
            // The half-second wait comes before the map click. ToPhase then runs until the answer
            // phase.
            play.Run("wait 0.5", "country " + country);
            play.ToPhase("ANSWERCOUNTRY");
        }

        static Button Flag(int i) => Play.Find("MutliFlag" + i).GetComponent<Button>();
        /// <summary>
        /// Image index 1 among the button's children, inactive ones included, is the flag. Its
        /// sprite name is a country name, compared here with Play.Selected.
        /// </summary>
        static string FlagShown(int i) => Play.Find("MutliFlag" + i).GetComponentsInChildren<Image>(true)[1].sprite.name;
        /// <summary>
        /// Searches buttons 1 to 6 for the first one that is active and interactable and that
        /// shows, or does not show, the selected country's flag. First throws if none qualifies.
        /// </summary>
        static string PickFlag(bool right) => "click MutliFlag" + Enumerable.Range(1, 6).First(i => Flag(i).gameObject.activeSelf && Flag(i).interactable && (FlagShown(i) == Play.Selected) == right);

        static readonly string[] AnswerButtons = { "AnswerButtonA", "AnswerButtonB", "AnswerButtonC", "AnswerButtonD" };
        static string AnswerText(string button) => Play.Find(button).GetComponent<TextMeshProUGUI>().text;
        /// <summary>
        /// Compares button text with the current question's CorrectAnswer and skips disabled
        /// buttons, so a wrong answer already picked is not picked again.
        /// </summary>
        static string AnswerButton(bool right) => AnswerButtons.First(b => (AnswerText(b) == Current.CorrectAnswer) == right && Play.Find(b).GetComponent<Button>().interactable);

        [Fact]
        public void ATypoIsNoticedAndTheCountryTypedRightIsConqueredAndScored()
        {
            using var play = new Play(seed: 1);
            play.Start("Africa");
            play.ToPhase("FIRSTCOUNTRY");
            Assert.Equal("Niger", Play.Selected);
            Assert.Contains("TextInput: _____", play.Screen);

            // Only the fourth letter is wrong, so this counts as a typo. The bad letter is blanked
            // to nig_r, the cursor waits on it at 3, and no army is lost.
            play.Type("nigar");
            var screen = play.Run("wait 2", "show");
            Assert.True(TypoNoticed(screen), screen);
            Assert.Contains("TextInput: nig_r", screen);
            Assert.Equal((3, 5), (Cursor, Play.Player.Armies));

            play.Type("e");
            screen = play.Run("wait 0.5", "show");
            Assert.Equal(new[] { "Niger" }, Play.Player.ConqueredCountries);
            // The first conquest scores 100 and sets the multiplier to 1.2.
            Assert.Equal((100, 1.2f), (Play.Player.Score, Play.Player.ScoreMultiplyer));
            Assert.Contains("ScoreHUD: 100", screen);
            Assert.Contains("ScoreMultiplierHUD: x1.2", screen);
        }

        [Fact]
        public void ArrowsAndBackspaceStepOverWordGapsAndReturnWaitsForAFullMask()
        {
            using var play = new Play(seed: 5);
            play.Start("Africa");
            play.ToPhase("FIRSTCOUNTRY");
            Assert.Equal("Central African Republic", Play.Selected);

            // Typing skips the gap after a finished word; a typed space does nothing.
            play.Run("type central african");
            // Cursor 16 is the first blank of republic, because the gap at 15 after african is
            // stepped over.
            Assert.Equal(("central african ________", 16), (Input, Cursor));
            play.Run("key Backspace", "wait 0.1");
            // Backspace from 16 skips the gap, erases the n at 14 and leaves the cursor there.
            Assert.Equal(("central africa_ ________", 14), (Input, Cursor));
            play.Run("key LeftArrow", "wait 0.1", "key LeftArrow", "wait 0.1");
            Assert.Equal(("central africa_ ________", 12), (Input, Cursor));
            play.Run("key RightArrow", "wait 0.1");
            Assert.Equal(13, Cursor);
            // Two presses of Backspace erase two letters.
            play.Run("key Backspace", "key Backspace", "wait 0.1");
            // From 13, the two erasures clear c at 12 and i at 11, giving central afr__a_.
            Assert.Equal(("central afr__a_ ________", 11), (Input, Cursor));

            // Return on an unfilled mask neither submits the answer nor costs an army.
            play.Run("key Return", "wait 0.5");
            Assert.Equal(("FIRSTCOUNTRY", 5), (play.Phase, Play.Player.Armies));
            // Typing from 11 refills i and c, retypes a, fills n, steps the gap and completes the
            // name.
            play.Type("ican republic");
            Assert.Equal(new[] { "Central African Republic" }, Play.Player.ConqueredCountries);
        }

        [Fact]
        public void AWrongAnswerCostsAnArmyAndLocksTheMatchedLettersForTheRetry()
        {
            using var play = new Play(seed: 1);
            play.Start("Africa");
            play.ToPhase("FIRSTCOUNTRY");
            Play.Player.ScoreMultiplyer = 1.6f;

            play.Type("nxgqq");
            // A full wrong answer locks, in capitals, the letters typed in their right places (n
            // at 0, g at 2) and blanks the rest. It also moves the cursor to 0, costs an army and
            // resets the multiplier from 1.6 to 1.
            Assert.Equal(("N_G__", 0, 4, 1f), (Input, Cursor, Play.Player.Armies, Play.Player.ScoreMultiplyer));
            // The input's clone shows the wrongly typed letters, with spaces where letters
            // matched.
            Assert.Contains("TextInput(Clone):  x qq", play.Screen);
            play.ToPhase("ANSWERCOUNTRY");
            Assert.Contains("TextInput: N_G__", play.Screen);

            // Typing steps over a locked letter; Backspace moves back over it without erasing it.
            play.Run("type ni");
            Assert.Equal(("NiG__", 2), (Input, Cursor));
            play.Run("key Backspace", "wait 0.1", "key Backspace", "wait 0.1");
            Assert.Equal(("N_G__", 0), (Input, Cursor));

            play.Type("niger");
            Assert.Equal(new[] { "Niger" }, Play.Player.ConqueredCountries);
            // Even after the wrong answer the conquest scores 100, and the lost army stays lost.
            Assert.Equal((100, 4), (Play.Player.Score, Play.Player.Armies));
        }

        [Fact]
        public void InCapitalModeTheAnswerIsTheCapital()
        {
            using var play = new Play(seed: 1);
            play.Start("Africa", "Capitals");
            play.ToPhase("FIRSTCOUNTRY");
            Assert.Equal(("Niger", "Niamey"), (Play.Selected, Play.Answer));
            Assert.Contains("TextInput: ______", play.Screen);

            play.Type("nigeri");
            Assert.Equal(("NI____", 4), (Input, Play.Player.Armies));
            play.ToPhase("ANSWERCOUNTRY");
            play.Type("niamez");
            // niamez differs only in its last letter, so it is a typo, and typing y completes the
            // answer.
            Assert.True(TypoNoticed(play.Run("wait 2", "show")));
            play.Type("y");
            Assert.Equal(new[] { "Niger" }, Play.Player.ConqueredCountries);
        }

        [Theory]
        [InlineData(10, true, "Yemen", "Typed without the apostrophe")]
        [InlineData(17, false, "United Arab Emirates", "Full name")]
        public void TheNamingNoteIsTheOneForTheAnswerOfTheMode(int seed, bool capitals, string country, string note)
        {
            using var play = new Play(seed, Play.DataWith(Play.Unlocked("ACH_CAPITALS1")));
            play.Start("West-Central Asia", capitals ? new[] { "Capitals" } : new string[0]);
            play.ToPhase("FIRSTCOUNTRY");
            play.Run("wait 0.1");
            Assert.Equal(country, Play.Selected);
            // The trailing newline makes this match the whole note rather than the start of a
            // longer one.
            Assert.Contains("CountryNotesText: " + note + "\n", play.Screen);
        }

        [Fact]
        public void HardcoreTypingIsFreeAndKeepsLockedLettersInPlace()
        {
            using var play = new Play(seed: 5);
            play.Start("Africa", "Hardcore");
            play.ToPhase("FIRSTCOUNTRY");
            Assert.True(Play.Player.Hardcore);
            // Hardcore shows no mask; the input starts as a single space.
            Assert.Equal(" ", Input);
            Assert.DoesNotContain("TextInput: _", play.Screen);

            play.Type("central afrikan republik");
            // Right letters are locked in capitals, each wrong k becomes a space, and the wrong
            // last letter is dropped. The 24-letter answer therefore gives 23 characters, and an
            // army is lost.
            Assert.Equal(("CENTRAL AFRI AN REPUBLI", 4), (Input, Play.Player.Armies));
            play.ToPhase("ANSWERCOUNTRY");

            // With a locked letter further right, Backspace leaves a gap; at the end it shortens the text.
            play.Run("type central afric", "key Backspace", "wait 0.1");
            // Typing steps over the locked letters and places c at 12. Backspace then blanks it
            // rather than shortening, because locked letters lie to its right, and the cursor
            // stays at 12.
            Assert.Equal(("CENTRAL AFRI AN REPUBLI", 12), (Input, Cursor));
            play.Run("type c");
            // After typing c the cursor is at 13, and ten presses take it to 23, the end of the
            // text.
            for (int i = 0; i < 10; i++) play.Run("key RightArrow", "wait 0.1");
            // cxy runs past the answer's length. Backspace at the end shortens the text instead of
            // leaving a gap, giving REPUBLIcx.
            play.Run("type cxy", "key Backspace", "wait 0.1");
            Assert.Equal("CENTRAL AFRIcAN REPUBLIcx", Input);

            // One letter too many is a typo, blanked at the end.
            play.Run("key Return", "wait 2");
            Assert.True(TypoNoticed(play.Screen));
            // At 25 characters the extra x is blanked, and the cursor sits on it at 24.
            Assert.Equal(("CENTRAL AFRIcAN REPUBLIc ", 24), (Input, Cursor));
            play.Run("key Return", "wait 0.1");
            // The second Return accepts typed lower-case letters beside locked capitals.
            Assert.Equal(new[] { "Central African Republic" }, Play.Player.ConqueredCountries);
        }

        [Fact]
        public void AFlagPickedWrongCostsAnArmyAndThePickedRightOneConquers()
        {
            using var play = new Play(seed: 1);
            play.Start("Europe", "Flags");
            play.ToPhase("FIRSTCOUNTRY");
            Calm();
            string country = Play.Selected;
            var screen = play.Screen;
            Assert.DoesNotContain("TextInput: _", screen);
            // Outside Hardcore four of the six flag buttons are shown, and the asked flag appears
            // on screen as <country>.
            Assert.Equal(4, Enumerable.Range(1, 6).Count(i => Flag(i).gameObject.activeSelf));
            Assert.Contains("<" + country + ">", screen);

            play.Run(PickFlag(false));
            // The wrong pick is stored under the country in FlagMultiData. Single fails if more
            // than one flag was disabled.
            var wrong = Play.Player.FlagMultiData.Single(f => f.Country == country).DisabledCountries.Single();
            Assert.Equal((4, 1), (Play.Player.Armies, Enumerable.Range(1, 4).Count(i => !Flag(i).interactable)));
            Assert.Contains("<" + wrong + "> (not interactable)", play.Screen);
            play.ToPhase("ANSWERCOUNTRY");

            play.Run(PickFlag(true));
            play.ToPhase("NEXTCOUNTRY");
            Assert.Equal(new[] { country }, Play.Player.ConqueredCountries);
            // Conquest removes the country's FlagMultiData entry.
            Assert.Empty(Play.Player.FlagMultiData);
            Assert.Equal(100, Play.Player.Score);
        }

        [Fact]
        public void HardcoreOffersSixFlagsAndARepeatedQuestionKeepsTheWrongPickDisabled()
        {
            using var play = new Play(seed: 1);
            play.Start("Europe", "Flags", "Hardcore");
            play.ToPhase("FIRSTCOUNTRY");
            Calm();
            // Hardcore shows six different flags, one of them the right one.
            Assert.Equal(6, Enumerable.Range(1, 6).Where(i => Flag(i).gameObject.activeSelf).Select(FlagShown).Distinct().Count());
            Assert.Contains(Play.Selected, Enumerable.Range(1, 6).Select(FlagShown));
            play.Run(PickFlag(true));
            play.ToPhase("NEXTCOUNTRY");

            Choose(play, "Sweden");
            // Sorting makes the later check compare which flags were offered, not their button
            // positions.
            var offered = Enumerable.Range(1, 6).Select(FlagShown).OrderBy(n => n).ToList();
            // Five wrong flags are stored for Sweden beside the right one.
            Assert.Equal(5, Play.Player.FlagMultiData.Single().IncorrectCountries.Count);
            play.Run(PickFlag(false));
            string wrong = Play.Player.FlagMultiData.Single().DisabledCountries.Single();
            play.ToPhase("ANSWERCOUNTRY");
            // Back from the answer phase returns to choosing the next country.
            play.Run("click BackButton");
            Assert.Equal("NEXTCOUNTRY", play.Phase);

            Choose(play, "Sweden");
            Assert.Equal(offered, Enumerable.Range(1, 6).Select(FlagShown).OrderBy(n => n));
            // The second visit offers the same flags, with only the one picked wrong disabled.
            Assert.Equal(new[] { wrong }, Enumerable.Range(1, 6).Where(i => !Flag(i).interactable).Select(FlagShown));
        }

        [Fact]
        public void OnlyANeighbourOrALandLinkCanBeChosenNext()
        {
            using var play = new Play(seed: 4);
            play.Start("Africa");
            play.ToPhase("FIRSTCOUNTRY");
            Assert.Equal("Madagascar", Play.Selected);
            Calm();
            play.Type("madagascar");
            play.ToPhase("NEXTCOUNTRY");
            // After the first conquest the screen lists the country at 35E 18.3S as selectable.
            Assert.Contains("Map selectable: the country at 35E 18.3S\n", play.Screen);

            play.Run("wait 0.5", "country Tanzania", "wait 1");
            // Tanzania is not selectable, so the click leaves the phase at NEXTCOUNTRY with
            // nothing selected.
            Assert.Equal(("NEXTCOUNTRY", null), (play.Phase, Play.Selected));
            play.Run("country Mozambique");
            play.ToPhase("ANSWERCOUNTRY");
            Assert.Equal("Mozambique", Play.Selected);
            Assert.Contains("TextInput: __________", play.Screen);
        }

        [Fact]
        public void BackKeepsThePartialAnswerAsAHintAndRecentreFliesBackToTheCountry()
        {
            using var play = new Play(seed: 4);
            play.Start("Africa");
            play.ToPhase("FIRSTCOUNTRY");
            Calm();
            play.Type("madagascar");
            play.ToPhase("NEXTCOUNTRY");
            Choose(play, "Mozambique");

            var map = WMSK.instance;
            var centre = map.GetCountry("Mozambique").center;
            play.Run("wait 2");
            // Moving the view away first shows that Recentre sets viewCenter back to the country's
            // centre and starts a flight.
            map.viewCenter = Vector2.zero;
            play.Run("click RecentreButton");
            Assert.Equal((centre, true), (map.viewCenter, map.isFlying));
            // While the camera flies, Recentre does nothing.
            map.viewCenter = Vector2.zero;
            play.Run("click RecentreButton");
            Assert.Equal(Vector2.zero, map.viewCenter);

            play.Run("type moz", "click BackButton");
            // Back saves the typed letters plus the remaining blanks as the country's hint.
            Assert.Equal(("NEXTCOUNTRY", "moz_______"), (play.Phase, Play.Player.HintedCountries["Mozambique"]));
            Assert.Contains("Map selectable: the country at 35E 18.3S", play.Screen);
            Choose(play, "Mozambique");
            // Choosing the country again puts the hint into the input, with the cursor at 0.
            Assert.Equal(("moz_______", 0), (Input, Cursor));
            play.Type("mozambique");
            Assert.Contains("Mozambique", Play.Player.ConqueredCountries);
            // Conquest removes the hint.
            Assert.Empty(Play.Player.HintedCountries);
        }

        [Fact]
        public void FindRemainingAppearsAtTenCountriesLeftAndVisitsThemInTurn()
        {
            using var play = new Play(seed: 2);
            play.Start("Europe");
            play.ToPhase("FIRSTCOUNTRY");
            var map = WMSK.instance;
            string first = Play.Selected;
            var firstCountry = map.GetCountry(first);
            // next is the first neighbour of the first country's main region, so it can be chosen
            // after the first conquest.
            string next = firstCountry.regions[firstCountry.mainRegionIndex].neighbours[0].entity.name;
            var all = map.countries.Select(c => c.name).ToList();
            var left = all.Except(new[] { first, next }).Take(10).ToList();
            // Everything except left, first and next counts as conquered. After first falls eleven
            // countries remain (left plus next), and after next falls ten remain.
            Play.Player.ConqueredCountries.AddRange(all.Except(left).Except(new[] { first, next }));
            Calm();

            play.Type(Play.Answer);
            play.ToPhase("NEXTCOUNTRY");
            // With eleven countries left the button is absent.
            Assert.DoesNotContain("FindRemainingButton", play.Screen);
            Calm();
            Choose(play, next);
            play.Type(Play.Answer);
            play.ToPhase("NEXTCOUNTRY");
            // At ten left the button appears.
            Assert.Contains("[FindRemainingButton] Find Remaining", play.Screen);

            play.Run("click FindRemainingButton");
            // Each click centres the map on the next remaining country in map order, left[0] then
            // left[1].
            Assert.Equal(map.GetCountry(left[0]).center, map.viewCenter);
            play.Run("click FindRemainingButton");
            Assert.Equal(map.GetCountry(left[1]).center, map.viewCenter);
        }

        [Fact]
        public void ATriviaQuestionAnsweredRightGivesIntelAndScore()
        {
            using var play = new Play(seed: 1);
            play.Start("Africa");
            play.ToPhase("FIRSTCOUNTRY");
            // A trivia modifier of 10 brings a question after this conquest.
            Calm(trivia: 10f);
            play.Type("niger");
            play.ToPhase("TRIVIAANSWER");
            var screen = play.Run("wait 3", "show");
            Assert.Contains("DialogueBoxText: " + Current.QuestionText, screen);
            Assert.Contains("[AnswerButtonA] ", screen);
            Assert.Contains(Current.CorrectAnswer, screen);

            play.Run("click " + AnswerButton(true));
            // A right trivia answer raises Intel from 5 to 6, adds 60 to the conquest's 100, and
            // counts one correct answer.
            Assert.Equal((6, 160, 1), (Play.Player.Intel, Play.Player.Score, Play.Player.TriviaCorrectCount));
            Assert.Contains("DialogueBoxText: " + Current.SuccessText, play.Run("key Return", "wait 3", "show"));
            play.ToPhase("NEXTCOUNTRY");
            // The answered question's index is stored as completed.
            Assert.Equal(new[] { Current.Index }, Play.Player.CompletedQuestionIndex);
        }

        [Fact]
        public void AWrongTriviaAnswerStaysDisabledWhenTheQuestionComesBack()
        {
            using var play = new Play(seed: 4);
            play.Start("Africa");
            play.ToPhase("FIRSTCOUNTRY");
            Calm(trivia: 10f);
            play.Type("madagascar");
            play.ToPhase("TRIVIAANSWER");
            int index = Current.Index;
            string wrong = AnswerText(AnswerButton(false));
            play.Run("click " + AnswerButton(false));
            // A wrong answer gives no Intel and no score, and resets the multiplier to 1.
            Assert.Equal((5, 100, 1f), (Play.Player.Intel, Play.Player.Score, Play.Player.ScoreMultiplyer));
            // The wrong answer is kept under the question's index.
            Assert.Equal(new[] { wrong }, Play.Player.IncorrectTriviaAnswers[index]);
            Assert.Empty(Play.Player.CompletedQuestionIndex);
            play.ToPhase("NEXTCOUNTRY");

            // Every other question is done, so the same one comes back.
            int count = Play.Field<List<Dictionary<string, object>>>(Play.Loop, "TriviaQuestions").Count;
            Play.Player.CompletedQuestionIndex.AddRange(Enumerable.Range(0, count).Where(i => i != index));
            Calm(trivia: 10f);
            Choose(play, "Mozambique");
            play.Type(Play.Answer);
            play.ToPhase("TRIVIAANSWER");
            Assert.Equal(index, Current.Index);
            // The remembered wrong answer is the only disabled button.
            Assert.Equal(new[] { wrong }, AnswerButtons.Where(b => !Play.Find(b).GetComponent<Button>().interactable).Select(AnswerText));

            play.Run("click " + AnswerButton(true));
            Assert.Equal(6, Play.Player.Intel);
            // A right answer drops the question's stored wrong answers.
            Assert.False(Play.Player.IncorrectTriviaAnswers.ContainsKey(index));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AFlagQuestionRightGivesIntelAndACapitalQuestionRightGivesAnArmy(bool right)
        {
            // Each seed and phase pair runs as its own game, and using disposes the Play at the
            // end of each pass.
            foreach (var (seed, phase) in new[] { (3, "FLAGANSWER"), (10, "CAPITALANSWER") })
            {
                using var play = new Play(seed: seed);
                play.Start("Europe");
                play.ToPhase("FIRSTCOUNTRY");
                string first = Play.Selected;
                // Five other countries count as conquered before the first answer.
                Play.Player.ConqueredCountries.AddRange(WMSK.instance.countries.Select(c => c.name).Where(n => n != first).Take(5));
                Calm(trivia: 10f);
                // Seed 3 with a bonus of 1 leads to FLAGANSWER, and seed 10 with 0.225 leads to
                // CAPITALANSWER.
                Play.Player.CapitalFlagChanceBonus = phase == "FLAGANSWER" ? 1f : 0.225f;
                play.Type(Play.Answer);
                play.ToPhase(phase);
                var asked = Current.Country;
                var screen = play.Run("wait 3", "show");
                Assert.Contains(phase == "FLAGANSWER" ? "FlagDisplay: <" + asked + ">" : "What is the capital of " + asked + "?", screen);
                Assert.Contains(Current.CorrectAnswer, screen);
                Assert.Contains(phase == "FLAGANSWER" ? "QuestionRewardIcon: <IntelIcon>" : "QuestionRewardIcon: <ArmyIcon>", screen);

                play.Run("click " + AnswerButton(right));
                int gain = right ? 1 : 0;
                // A right flag answer gives one Intel and a right capital answer one army; a wrong
                // answer leaves both at 5.
                Assert.Equal(phase == "FLAGANSWER" ? (5 + gain, 5) : (5, 5 + gain), (Play.Player.Intel, Play.Player.Armies));
                // A right answer adds 60 to the conquest's 100, and a wrong one adds nothing.
                Assert.Equal(100 + gain * 60, Play.Player.Score);
                // Only a right answer records the asked country in CompletedFlags or
                // CompletedCapitalCountries.
                Assert.Equal(right, (phase == "FLAGANSWER" ? Play.Player.CompletedFlags : Play.Player.CompletedCapitalCountries).Contains(asked));
                play.ToPhase("NEXTCOUNTRY");
            }
        }
    }
}
