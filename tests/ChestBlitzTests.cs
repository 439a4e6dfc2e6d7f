/*
 * Plays whole games through the Play host, which takes scripted commands such as click, wait, key,
 * type, country and show, and returns the screen text they produce. The player's state is read and
 * set through Play.Player, and the game loop is reached through Play.Loop. Many tests set player
 * fields directly (upgrades available, Craig countdown, intel, armies) before the scripted steps,
 * to force the case under test. ToPhase brings the game to a named phase before state is asserted.
 * Each Play is disposed when its using block ends.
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
    public class ChestBlitzTests
    {
        /// <summary>
        /// The war chest's UpgradeManager sits on the WarChestUI object, and Data reads its
        /// upgradeData field through Play.Field.
        /// </summary>
        static UpgradeManager Chest => Play.Find("WarChestUI").GetComponent<UpgradeManager>();
        static UpgradeDatabase Data => Play.Field<UpgradeDatabase>(Chest, "upgradeData");
        static string Label(string name) => Play.Find(name).GetComponent<TextMeshProUGUI>().text;

        /// <summary>
        /// Picks between the two Blitz flag buttons by the sprite name each shows. For example, if
        /// FlagBlitzA shows Kenya and FlagBlitzB shows Egypt, FlagButton("Egypt") gives FlagBlitzB
        /// and FlagButton("Egypt", false) gives FlagBlitzA. First throws when no button matches.
        /// </summary>
        static string FlagButton(string country, bool right = true) =>
            new[] { "FlagBlitzA", "FlagBlitzB" }.First(n => (Play.Find(n).GetComponent<Image>().sprite.name == country) == right);

        /// <summary>Starts a game at its first country, with trivia held off.</summary>
        static Play Started(int seed, string region, Progress progress = null, params string[] toggles)
        {
            // Without progress no data is passed to Play; otherwise DataWith builds the data
            // holding that progress.
            var play = new Play(seed, progress == null ? null : Play.DataWith(progress));
            play.Start(region, toggles);
            play.ToPhase("FIRSTCOUNTRY");
            Play.Player.TriviaChanceModifier = -10f;
            return play;
        }

        static void ConquerFirst(Play play)
        {
            // Answers the first country, then closes the tutorial that the tests expect to follow
            // it at NEXTCOUNTRY.
            play.Type(Play.Answer);
            play.ToPhase("NEXTCOUNTRY");
            play.Run("click CloseTutorial", "wait 0.5");
        }

        /// <summary>
        /// The waits around the country command let the selection settle. The result joins the
        /// command output with the screen text afterwards.
        /// </summary>
        static string Click(Play play, string country) => play.Run("wait 0.5", "country " + country, "wait 0.5") + play.Screen;

        /// <summary>
        /// Chest icons are children of the overlay layer, named after their country. Passing false
        /// does not create the layer, so it must already exist here.
        /// </summary>
        static Transform Icon(string country) => WMSK.instance.GetOverlayLayer(false).transform.Find(country);

        [Fact]
        public void AConqueredChestCountryGivesAWarChestWhoseChosenUpgradeIsApplied()
        {
            using var play = Started(1, "Africa");
            ConquerFirst(play);
            // Takes a chest country that can be picked right now, so it can be clicked straight
            // away.
            string chest = Play.Player.UpgradeBonusCountries.First(Play.Selectable.Contains);
            Assert.True(WMSK.instance.countries[WMSK.instance.GetCountryIndex(chest)].upgrade);
            Assert.NotNull(Icon(chest));
            Click(play, chest);
            play.ToPhase("ANSWERCOUNTRY");
            play.Type(Play.Answer);
            play.ToPhase("NEXTCOUNTRY");
            play.Run("click CloseTutorial");
            // Conquering the chest country gives one upgrade, takes the country off the bonus list
            // and removes its icon.
            Assert.Equal((1, false), (Play.Player.UpgradesAvailable, Play.Player.UpgradeBonusCountries.Contains(chest)));
            Assert.Null(Icon(chest));
            Assert.Contains("WarChestCounter: 1", play.Screen);

            // With no upgrades taken, the pair offered is the first two tier 1 upgrades, as Tiers
            // also checks for the first chest.
            string open = play.Run("click UpgradeTreeButton", "wait 0.5", "show");
            Assert.Equal("UPGRADES", play.Phase);
            Assert.Contains("[Option1] +1 Intel / Gain one intel", open);
            Assert.Contains("[Option2] +1 Army / Gain one army", open);
            // Choosing an option and closing without confirming leaves the upgrade unspent.
            play.Run("click Option2", "click CloseWarChest", "wait 0.5");
            Assert.Equal(("NEXTCOUNTRY", 1), (play.Phase, Play.Player.UpgradesAvailable));
            Assert.DoesNotContain("ConfirmUpgrade", play.Screen);

            // The Army choice still holds when the chest is reopened and confirmed: armies go from
            // 5 to 6 and intel stays at 5.
            play.Run("click UpgradeTreeButton", "wait 0.5", "click ConfirmUpgrade");
            Assert.Equal((6, 5, 0), (Play.Player.Armies, Play.Player.Intel, Play.Player.UpgradesAvailable));
            Assert.Equal(1, Play.Player.UpgradesAcquired["ARMY1"]);
            Assert.Contains("DialogueBoxText: You have gained +1 Armies.", play.Run("key Return", "wait 3", "show"));
            play.ToPhase("NEXTCOUNTRY");
            // With no upgrades left, the button is no longer on the screen.
            Assert.DoesNotContain("UpgradeTreeButton", play.Screen);
        }

        /// <summary>The tier of each pair the chests offer, as many as given, each confirmed with option 1.</summary>
        static List<int> Tiers(Play play, int chests)
        {
            // UpgradesAvailable is set before the first conquest, so every chest is already
            // waiting when the loop opens them.
            var tiers = new List<int>();
            Play.Player.UpgradesAvailable = chests;
            ConquerFirst(play);
            for (int i = 0; i < chests; i++)
            {
                play.Run("click UpgradeTreeButton", "wait 0.5");
                // upgrade1 and upgrade2 are the chest's offered pair, read through Play.Field.
                var pair = new[] { Play.Field<Upgrade>(Chest, "upgrade1"), Play.Field<Upgrade>(Chest, "upgrade2") };
                Assert.NotSame(pair[0], pair[1]);
                if (i == 0) Assert.Equal(Data.UpgradesT1.Take(2), pair);
                var lists = new[] { Data.UpgradesT1, Data.UpgradesT2, Data.UpgradesT3 };
                // The tier is one more than the index of the first list holding both upgrades. A
                // pair split across two lists gives FindIndex -1, so its tier is 0.
                tiers.Add(1 + System.Array.FindIndex(lists, l => pair.All(l.Contains)));
                // Confirming without clicking an option takes option 1.
                play.Run("click ConfirmUpgrade");
                play.ToPhase("NEXTCOUNTRY");
                play.Run("click CloseTutorial", "wait 0.5");
            }
            return tiers;
        }

        [Fact]
        public void ChestTiersFollowTheUpgradesTakenAndTheGamesBonusUpgrades()
        {
            // World: 9 bonus upgrades, so tier 1 below 2 taken; tier 3 at 6 (9 - 3) and at 8 (9 - 1).
            using (var play = Started(1, "World", Play.Unlocked("ACH_WIN0")))
            {
                Assert.Equal(new[] { 1, 1, 2, 2, 2, 2, 3, 2, 3 }, Tiers(play, 9));
                // Each confirmed chest adds one to UpgradesAcquired, so nine chests give a sum of
                // nine.
                Assert.Equal(9, Play.Player.UpgradesAcquired.Values.Sum());
            }
            // A continent: 3 bonus upgrades, so tier 2 from the second chest and tier 3 at 2 taken.
            using (var play = Started(1, "Africa"))
            {
                Assert.Equal(new[] { 1, 2, 3 }, Tiers(play, 3));
            }
        }

        [Fact]
        public void SpecialUpgradesConquerARandomCountryBringTheBlitzCraigCloserAndOpenAMissionSlot()
        {
            using var play = Started(1, "World", Play.Unlocked("ACH_WIN0"));
            Play.Player.UpgradesAvailable = 3;
            Play.Player.CraigCountdown = 3;
            ConquerFirst(play);
            void Take(string id)
            {
                play.Run("click UpgradeTreeButton", "wait 0.5");
                // Puts a chosen tier 2 upgrade in slot 1, so the test does not depend on which
                // pair the chest rolled.
                Play.SetField(Chest, "upgrade1", Data.UpgradesT2.Single(u => u.ID == id));
                play.Run("click Option1", "click ConfirmUpgrade");
            }

            Take("RANDOM");
            // The countdown started at 3. The first conquest and the random one take it to 1, and
            // together they make two distinct conquered countries.
            string random = Play.Player.ConqueredCountries.Last();
            Assert.Equal(2, Play.Player.ConqueredCountries.Distinct().Count());
            Assert.Equal(1, Play.Player.CraigCountdown);
            Assert.Contains("You have gained a random country, " + random + ".", play.Run("key Return", "wait 3", "show"));
            play.ToPhase("NEXTCOUNTRY");

            Take("BLITZFREQ");
            // After BLITZFREQ the player holds one Blitz Craig and the countdown stands at the new
            // requirement of 9. That is one less than the 10 it restarts at in the normal-game
            // Blitz Craig test.
            Assert.Equal((9, 1, 9), (Play.Player.ConquestsRequiredForCraig, Play.Player.BlitzCraigs, Play.Player.CraigCountdown));
            play.ToPhase("NEXTCOUNTRY");
            play.Run("click CloseTutorial");

            Take("SUPERSLOT");
            // SUPERSLOT opens one bonus mission slot and spends the last of the three upgrades.
            Assert.Equal((1, 0), (Play.Player.BonusMissionCount, Play.Player.UpgradesAvailable));
            play.ToPhase("MISSIONSELECT");
        }

        [Fact]
        public void AContinuedGameKeepsItsChestCountries()
        {
            string data;
            List<string> chests;
            using (var first = Started(1, "Africa"))
            {
                ConquerFirst(first);
                chests = Play.Player.UpgradeBonusCountries.ToList();
                // The first game's data folder is moved under a new name before its Play is
                // disposed, and the second Play is opened on that folder.
                data = first.Data + "-kept";
                System.IO.Directory.Move(first.Data, data);
            }
            using var play = new Play(data: data);
            play.Run("click Continue");
            play.ToPhase("NEXTCOUNTRY");
            // The chest marks restored on the map must match the earlier list, whatever the order.
            Assert.Equal(chests.OrderBy(n => n), WMSK.instance.countries.Where(c => c.upgrade).Select(c => c.name).OrderBy(n => n));
            Assert.All(chests, c => Assert.NotNull(Icon(c)));
            string chest = chests.First(Play.Selectable.Contains);
            Click(play, chest);
            play.ToPhase("ANSWERCOUNTRY");
            play.Type(Play.Answer);
            // A chest country kept from the saved game still pays one upgrade when conquered.
            Assert.Equal(1, Play.Player.UpgradesAvailable);
            Assert.DoesNotContain(chest, Play.Player.UpgradeBonusCountries);
        }

        [Fact]
        public void ABlitzCraigEarnedInANormalGameConquersOnRightAnswersUntilItsTimeRunsOut()
        {
            using var play = Started(1, "Africa");
            Play.Player.CraigCountdown = 1;
            play.Type(Play.Answer);
            // At a countdown of 1, one right answer earns a Blitz Craig and restarts the countdown
            // at 10.
            Assert.Equal((1, 10), (Play.Player.BlitzCraigs, Play.Player.CraigCountdown));
            // Six Return presses, each followed by 1 s, page through the dialogue, and their texts
            // are joined.
            string meet = string.Concat(Enumerable.Range(0, 6).Select(_ => play.Run("key Return", "wait 1", "show")));
            Assert.Contains("Good news Commander!", meet);
            play.ToPhase("NEXTCOUNTRY");
            Assert.Contains("TutTitle: BlitzCraig", play.Screen);
            play.Run("click CloseTutorial", "click BlitzCraigButton", "wait 0.5");
            play.ToPhase("CRAIGSTART");
            Assert.Equal(1, Play.Player.BlitzCraigs);

            string start = Play.Selectable[0];
            string question = play.Run("wait 0.5") + Click(play, start);
            // Clicking the starting country spends the Craig, so the count drops to 0 as the timer
            // starts at 12.
            Assert.Equal(("CRAIGMAINPHASE", start, 0), (play.Phase, Play.Selected, Play.Player.BlitzCraigs));
            Assert.Contains("BlitzCraigTimerText: 12", question);
            Assert.Contains("] " + start, question);

            play.Run("click " + Play.AnswerButton(start));
            Assert.Contains(start, Play.Player.ConqueredCountries);
            // A country won during the blitz leaves the countdown at 10.
            Assert.Equal(("CRAIGMAINPHASE", 10), (play.Phase, Play.Player.CraigCountdown));
            string next = Play.Selected;
            Assert.NotEqual(start, next);

            float before = Play.Loop.CraigTimer;
            play.Run("click " + Play.AnswerButton(next, false));
            // A wrong answer takes 3 s off the timer, and the frame of the click takes one Step
            // more. For example, 11.000 becomes 7.983. The check uses 3 decimals.
            Assert.Equal(before - 3f - Time.Step, Play.Loop.CraigTimer, 3);
            Assert.DoesNotContain(next, Play.Player.ConqueredCountries);
            // A wrong answer leaves the country unconquered and moves on to another.
            Assert.NotEqual(next, Play.Selected);

            Assert.Contains("Time's up", play.Run("wait 10", "show"));
            play.ToPhase("NEXTCOUNTRY");
            // Two countries count: the first one answered and the one won in the blitz.
            Assert.Equal(2, Play.Player.ConqueredCountries.Count);
            // The button stays on the screen but cannot be used with no Craigs left.
            Assert.Contains("[BlitzCraigButton] BlitzCraig (not interactable)", play.Screen);
        }

        [Fact]
        public void ABlitzGameIsTimedFromTheStartPausesAfter25RightAnswersAndIsWonOnTheLastCountry()
        {
            using var play = new Play(seed: 1, data: Play.DataWith(Play.Unlocked("ACH_BLITZ1")));
            play.Start("Africa", "BlitzGame");
            play.ToPhase("CRAIGSTART");
            // A Blitz game on Africa starts with 1 army, no intel, 10 s of total time and 49
            // selectable countries.
            Assert.Equal((1, 0, 10f, 49), (Play.Player.Armies, Play.Player.Intel, Play.Player.TotalCraigTime, Play.Selectable.Count));
            Click(play, "Egypt");
            Assert.Equal("CRAIGMAINPHASE", play.Phase);

            float before = Play.Loop.CraigTimer;
            play.Run("click " + Play.AnswerButton(Play.Answer, false), "wait 3");
            // After a wrong answer and a 3 s wait, the timer stands 6 s and one frame lower.
            Assert.Equal(before - 6f - Time.Step, Play.Loop.CraigTimer, 2);
            before = Play.Loop.CraigTimer;
            play.Run("click " + Play.AnswerButton(Play.Answer));
            // A right answer adds 4 s, less the one frame of the click.
            Assert.Equal(before + 4f - Time.Step, Play.Loop.CraigTimer, 2);
            // 24 more right answers with 0.2 s between them make 25, which starts the breather.
            for (int i = 1; i < 25; i++) play.Run("click " + Play.AnswerButton(Play.Answer), "wait 0.2");
            Assert.Equal(25, Play.Player.ConqueredCountries.Count);
            Assert.Contains("Phew, time for a breather.", play.Run("wait 3", "show"));
            play.ToPhase("CRAIGPAUSE");
            float paused = Play.Loop.CraigTimer;
            play.Run("wait 5");
            // In CRAIGPAUSE the timer does not move during a 5 s wait.
            Assert.Equal(paused, Play.Loop.CraigTimer);

            Click(play, Play.Selectable[0]);
            Assert.Equal("CRAIGMAINPHASE", play.Phase);
            // Resuming on a country leaves the timer at 9.5.
            Assert.Equal(9.5f, Play.Loop.CraigTimer, 2);
            // 25 before the pause, plus 23 here, plus the last one below make 49: every selectable
            // country, which wins the game.
            for (int i = 0; i < 23; i++) play.Run("click " + Play.AnswerButton(Play.Answer), "wait 0.2");
            Assert.Equal("CRAIGMAINPHASE", play.Phase);
            play.Run("click " + Play.AnswerButton(Play.Answer));
            play.ToPhase("GAMEWIN");
        }

        [Fact]
        public void AFlagBlitzGameTakesFlagsPausesAfter25AndIsLostWhenTimeRunsOut()
        {
            using var play = new Play(seed: 1);
            play.Start("Africa", "Flags", "BlitzGame");
            play.ToPhase("CRAIGSTART");
            string shown = play.Run("wait 0.5") + Click(play, "Egypt");
            // Flag mode shows the country name in angle brackets and no text answer buttons.
            Assert.Contains("<Egypt>", shown);
            Assert.DoesNotContain("AnswerButtonA", shown);
            Assert.True(Play.Find("FlagMultiButtons_Blitz").activeInHierarchy);

            float before = Play.Loop.CraigTimer;
            play.Run("click " + FlagButton("Egypt", false), "wait 3");
            // As in the text Blitz, a wrong flag and a 3 s wait cost 6 s and one frame.
            Assert.Equal(before - 6f - Time.Step, Play.Loop.CraigTimer, 2);
            Assert.DoesNotContain("Egypt", Play.Player.ConqueredCountries);
            before = Play.Loop.CraigTimer;
            string next = Play.Selected;
            play.Run("click " + FlagButton(next));
            // A right flag adds 3 s, one less than a right answer in the text Blitz.
            Assert.Equal(before + 3f - Time.Step, Play.Loop.CraigTimer, 2);
            Assert.Equal(new[] { next }, Play.Player.ConqueredCountries);
            Assert.Contains("<" + Play.Selected + ">", play.Screen);

            for (int i = 1; i < 25; i++) play.Run("click " + FlagButton(Play.Selected), "wait 0.2");
            Assert.Equal(("CRAIGPAUSE", 25), (play.Phase, Play.Player.ConqueredCountries.Count));
            // The flag buttons are hidden during the pause.
            Assert.False(Play.Find("FlagMultiButtons_Blitz").activeInHierarchy);
            string resumed = play.Run("wait 3") + Click(play, Play.Selectable[0]);
            Assert.Equal("CRAIGMAINPHASE", play.Phase);
            Assert.Contains("<" + Play.Selected + ">", resumed);

            // With no answers, 10 s runs the timer out and the game is lost, with the flag buttons
            // hidden again.
            play.Run("wait 10");
            Assert.True(Play.Player.GameOver);
            play.ToPhase("GAMELOSE");
            Assert.False(Play.Find("FlagMultiButtons_Blitz").activeInHierarchy);
        }

        [Fact]
        public void WithNoIntelLeftTheArmySuggestsFourNamesAndARightOneConquers()
        {
            using var play = Started(1, "Africa");
            ConquerFirst(play);
            // The button is absent before intel is set to 0.
            Assert.DoesNotContain("AskTheArmyButton", play.Screen);
            Play.Player.Intel = 0;
            Click(play, Play.Selectable[0]);
            play.ToPhase("ANSWERCOUNTRY");
            // Backing out of the question with no intel shows the Ask the Army tutorial.
            play.Run("click BackButton", "wait 0.5");
            Assert.Contains("TutTitle: Ask the Army", play.Screen);
            play.Run("click CloseTutorial", "click AskTheArmyButton", "wait 0.5");
            play.ToPhase("ASKARMY");
            play.Run("wait 0.5");

            string country = Play.Selectable[1];
            string question = Click(play, country);
            Assert.Equal(("ASKARMYQUESTION", country), (play.Phase, Play.Selected));
            Assert.Contains("These are the suggestions", question);
            // The four answer buttons hold four different suggestions.
            Assert.Equal(4, "ABCD".Select(c => Label("AnswerButton" + c)).Distinct().Count());
            play.Run("click " + Play.AnswerButton(country));
            Assert.Contains(country, Play.Player.ConqueredCountries);
            Assert.Equal("ASKARMYCORRECT", play.Phase);
            play.ToPhase("NEXTCOUNTRY");
            // A right suggestion costs nothing: armies stay at 5, while a wrong one in the next
            // test leaves 3.
            Assert.Equal(5, Play.Player.Armies);
        }

        [Fact]
        public void TheArmyIsNotAskedAboutAHintedCountryAndAWrongSuggestionCostsTwoArmies()
        {
            using var play = Started(2, "Europe", Play.Unlocked("ACH_CAPITALS1"), "Capitals");
            Play.Player.Intel = 0;
            ConquerFirst(play);
            string hinted = Play.Selectable[0];
            Click(play, hinted);
            play.ToPhase("ANSWERCOUNTRY");
            // Typing the first two letters of the answer and backing out marks the country as
            // hinted.
            play.Run("type " + Play.Answer.Substring(0, 2), "click BackButton", "wait 0.5", "click CloseTutorial");
            Assert.True(Play.Player.HintedCountries.ContainsKey(hinted));
            play.Run("click AskTheArmyButton", "wait 0.5");
            play.ToPhase("ASKARMY");
            play.Run("wait 0.5");
            Click(play, hinted);
            // The army refuses a hinted country: the phase stays ASKARMY and the
            // CantConquerThis_AskArmy notice shows.
            Assert.Equal("ASKARMY", play.Phase);
            Assert.True(Play.Find("CantConquerThis_AskArmy").activeSelf);

            string country = Play.Selectable.First(c => c != hinted);
            Click(play, country);
            Assert.Equal("ASKARMYQUESTION", play.Phase);
            // In Capitals mode the expected answer is the country's capital.
            Assert.Equal(Play.Answer, Play.Loop.GetCapitalFromCountryName(country));
            Assert.Contains(Play.Answer, "ABCD".Select(c => Label("AnswerButton" + c)));
            play.Run("click " + Play.AnswerButton(Play.Answer, false));
            // A wrong suggestion costs two armies, from 5 to 3.
            Assert.Equal(3, Play.Player.Armies);
            play.ToPhase("NEXTCOUNTRY");
            Assert.DoesNotContain(country, Play.Player.ConqueredCountries);

            // With 2 armies, a second wrong suggestion brings armies to 0 and loses the game.
            Play.Player.Armies = 2;
            play.Run("click AskTheArmyButton", "wait 0.5");
            play.ToPhase("ASKARMY");
            play.Run("wait 0.5");
            Click(play, country);
            play.Run("click " + Play.AnswerButton(Play.Answer, false));
            play.ToPhase("GAMELOSE");
            Assert.Equal((0, true), (Play.Player.Armies, Play.Player.GameOver));
        }
    }
}
