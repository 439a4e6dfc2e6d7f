/*
 * Plays seeded games step by step to test the dino enemy, revolts, missions and the superweapon.
 * Game builds a game that has made its first conquest. Pick, Advance and Conquer then move it
 * between phases by clicking countries, pressing Return, closing tutorials and typing answers.
 * Tests write Player fields directly to force or stop events such as dino appearances and revolts.
 * Results are read back from Player state, the screen text that Play renders, and the dialogue
 * lines collected on the way.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WorldMapStrategyKit;
using Xunit;

namespace Tests
{
    /// <summary>The Dino Dictator, revolts, missions and the superweapon.</summary>
    public class DinoMissionTests
    {
        static Player P => Play.Player;
        /// <summary>
        /// Question is read by field name from the game loop, so it always reflects the question
        /// currently shown.
        /// </summary>
        static Question Question => Play.Field<Question>(Play.Loop, "CurrentQuestion");
        /// <summary>
        /// A tutorial counts as open while the TutorialManager's canvas is enabled.
        /// </summary>
        static bool Tutorial => Play.Loop.GetComponentInChildren<TutorialManager>().GetComponent<Canvas>().enabled;
        static Button Answer(char c) => Play.Find("AnswerButton" + c).GetComponent<Button>();
        /// <summary>
        /// Right names the answer button that shows the correct answer; Wrong, with false passed,
        /// names one that does not.
        /// </summary>
        static string Right => Play.AnswerButton(Question.CorrectAnswer);
        static string Wrong => Play.AnswerButton(Question.CorrectAnswer, false);
        /// <summary>
        /// Distance is measured between country centres in map coordinates and is only used to rank
        /// countries by nearness.
        /// </summary>
        static float Distance(string a, string b) => (WMSK.instance.GetCountry(a).center - WMSK.instance.GetCountry(b).center).magnitude;

        /// <summary>Advances dialogue and closes tutorials until one of the phases; returns the lines shown on the way.</summary>
        static List<string> Advance(Play play, params string[] phases)
        {
            var shown = new List<string>();
            // The 300-step cap turns a stuck game into the failed assert below instead of an
            // endless loop.
            for (int i = 0; i < 300; i++)
            {
                var line = Play.Field<List<string>>(Play.Loop, "CurrentDialogue").FirstOrDefault();
                // A line is only recorded when it differs from the last one recorded, so dialogue
                // held over many steps is listed once.
                if (line != shown.LastOrDefault()) shown.Add(line);
                // The phase is checked before acting, so no extra Return is pressed once a wanted
                // phase is reached.
                if (phases.Contains(play.Phase)) break;
                if (Tutorial) play.Run("click CloseTutorial");
                else play.Run("key Return", "wait 0.1");
            }
            // On failure the message carries the current phase and the whole rendered screen.
            Assert.True(phases.Contains(play.Phase), "phase " + play.Phase + "; screen:\n" + play.Screen);
            // A tutorial that opened as the phase arrived is closed, so it doesn't block the
            // caller's next click.
            if (Tutorial) play.Run("click CloseTutorial");
            return shown;
        }

        /// <summary>
        /// Each DialogueLines entry is a list of variants, so it is enough for any one of them to
        /// appear in the shown lines.
        /// </summary>
        static void Said(List<string> shown, List<string> lines) => Assert.True(shown.Any(lines.Contains), "not said; shown:\n" + string.Join("\n", shown));

        /// <summary>Clicks the country on the map until the game takes the click (it ignores clicks just after dialogue).</summary>
        static void Pick(Play play, string country)
        {
            string phase = play.Phase;
            // Clicking stops as soon as the phase changes, with at most 20 tries and half a second
            // of waiting after each.
            for (int i = 0; i < 20 && play.Phase == phase; i++)
            {
                if (Tutorial) play.Run("click CloseTutorial");
                play.Run("country " + country, "wait 0.5");
            }
            Assert.NotEqual(phase, play.Phase);
        }

        /// <summary>Picks the country, types its name and plays on to one of the phases (by default the next choice, answering any revolt).</summary>
        static List<string> Conquer(Play play, string country, params string[] phases)
        {
            Pick(play, country);
            // ANSWERCOUNTRY is where the country's name is typed.
            Advance(play, "ANSWERCOUNTRY");
            play.Type(Play.Answer);
            // With no phases given, play stops either at the next choice or at a revolt that this
            // conquest set off.
            var shown = Advance(play, phases.Length > 0 ? phases : new[] { "NEXTCOUNTRY", "REVOLTANSWER" });
            // In the revolt case, the revolt is answered correctly and only the lines after it are
            // returned.
            if (phases.Length > 0 || play.Phase == "NEXTCOUNTRY") return shown;
            play.Type(Play.Answer);
            return Advance(play, "NEXTCOUNTRY");
        }

        /// <summary>
        /// A game past its first conquest, choosing the next country. No trivia comes up, and the
        /// one-time war chest notice (a roll that returns false) is marked as seen.
        /// </summary>
        static Play Game(int seed, string region, params string[] toggles)
        {
            // Only World games get data with ACH_WIN0 unlocked; continent games start from no
            // saved data.
            var play = new Play(seed, region == "World" ? Play.DataWith(Play.Unlocked("ACH_WIN0")) : null);
            play.Start(region, toggles);
            play.ToPhase("FIRSTCOUNTRY");
            P.TriviaChanceModifier = -100f;
            P.HasEncounteredUpgrade = true;
            // The first country is answered right away, so every test begins at NEXTCOUNTRY with
            // one conquest made.
            play.Type(Play.Answer);
            Advance(play, "NEXTCOUNTRY");
            return play;
        }

        [Fact]
        public void TheDinoAppearsSpreadsTauntsAndLosesItsCountryToTheRightAnswer()
        {
            using var play = Game(4, "Africa");
            // A chance modifier of 1 and a countdown of 0 make the dino appear within the first
            // few conquests.
            P.EnemyChanceModifier = 1f;
            P.EnemyReturnCountdown = 0;
            // With 20 countries to lose and one dino country held, the warning is expected to read
            // 19.
            P.EnemyCountriesToLose = 20;
            var shown = new List<string>();
            for (int i = 0; i < 3 && P.EnemyCountries.Count == 0; i++) shown.AddRange(Conquer(play, Play.Selectable[0]));
            Said(shown, DialogueLines.EnemyAppearA);
            string first = Assert.Single(P.EnemyCountries);
            Assert.Contains("EnemyWarningText: 19 dino victories until we're overrun", play.Screen);
            Assert.Matches("Map (dino|contested): ", play.Screen);

            // Only non-dino countries are conquered, so the dino must spread; its second country
            // has to border the first.
            for (int i = 0; i < 30 && P.EnemyCountries.Count < 2; i++) Conquer(play, Play.Selectable.First(c => !P.EnemyCountries.Contains(c)));
            Assert.Contains(P.EnemyCountries[1], WMSK.instance.GetCountry(first).regions[0].neighbours.Select(r => r.entity.name));

            string target;
            // The non-dino country nearest any dino country is conquered each round, which pushes
            // the frontier until a dino country becomes selectable.
            while ((target = P.EnemyCountries.FirstOrDefault(Play.Selectable.Contains)) == null)
            {
                Conquer(play, Play.Selectable.Where(c => !P.EnemyCountries.Contains(c)).OrderBy(c => P.EnemyCountries.Min(e => Distance(c, e))).First());
            }
            Pick(play, target);
            Said(Advance(play, "ANSWERCOUNTRY"), DialogueLines.EnemyTaunt);
            // Typing a dino country's name leads to an enemy fight question rather than a plain
            // conquest.
            play.Type(target);
            Assert.Contains(Question.QuestionText, Advance(play, "ENEMYFIGHT"));
            Assert.Equal(target, Question.Country);
            Assert.Contains("[UseIntelOnEnemyButton] Use Intel", play.Screen);
            Assert.Contains("[" + Right + "] " + Question.CorrectAnswer, play.Screen);

            // A right answer conquers the country, takes it off both dino lists and counts one
            // dino defeat.
            play.Run("click " + Right);
            Said(Advance(play, "NEXTCOUNTRY"), DialogueLines.EnemyFightSuccessB);
            Assert.Contains(target, P.ConqueredCountries);
            Assert.DoesNotContain(target, P.EnemyCountries.Concat(P.HalfEnemyCountries));
            Assert.Equal(1, P.DinoDefeatCount);
        }

        [Fact]
        public void AWrongEnemyAnswerFreesTheCountryASecondConquersItAnywayAndIntelHidesTwoWrongAnswers()
        {
            // NoDino keeps random dino countries out, so only the two added by hand are dino.
            using var play = Game(6, "Africa", "NoDino");
            string first = Play.Selectable[0], second = Play.Selectable[1];
            P.EnemyCountries.AddRange(new[] { first, second });

            Pick(play, first);
            Advance(play, "ANSWERCOUNTRY");
            play.Type(first);
            Advance(play, "ENEMYFIGHT");
            // A wrong fight answer costs an army (down to 4) and leaves the country half-dino and
            // still selectable.
            play.Run("click " + Wrong);
            Said(Advance(play, "NEXTCOUNTRY"), DialogueLines.EnemyFightFailure);
            Assert.Equal(4, P.Armies);
            Assert.Contains(first, Play.Selectable);
            Assert.Contains("Map contested: ", play.Screen);
            Assert.Contains(first, P.HalfEnemyCountries);
            Assert.DoesNotContain(first, P.ConqueredCountries);

            Pick(play, first);
            // A half-dino country goes straight back to the fight without retyping its name, with
            // one wrong answer already disabled.
            Said(Advance(play, "ENEMYFIGHT"), DialogueLines.EnemyQuestionRevisit);
            Assert.Equal(1, "ABCD".Count(c => !Answer(c).interactable));
            play.Run("click " + Wrong);
            // A second wrong answer still conquers the country, at the cost of another army (4 to
            // 3).
            Said(Advance(play, "NEXTCOUNTRY"), DialogueLines.EnemyOverFailure);
            Assert.Equal(3, P.Armies);
            Assert.Contains(first, P.ConqueredCountries);
            Assert.DoesNotContain(first, P.EnemyCountries.Concat(P.HalfEnemyCountries));

            Pick(play, second);
            Advance(play, "ANSWERCOUNTRY");
            play.Type(second);
            Advance(play, "ENEMYFIGHT");
            // Intel disables two wrong answers and its own button, leaving the right answer
            // clickable and 4 intel.
            play.Run("click UseIntelOnEnemyButton");
            Assert.Equal(4, P.Intel);
            Assert.Contains("IntelHUD: 4", play.Screen);
            Assert.Contains("[UseIntelOnEnemyButton] Use Intel (not interactable)", play.Screen);
            Assert.Equal(2, "ABCD".Count(c => !Answer(c).interactable));
            Assert.True(Play.Find(Right).GetComponent<Button>().interactable);
            play.Run("click " + Right);
            Advance(play, "NEXTCOUNTRY");
            Assert.Contains(second, P.ConqueredCountries);
        }

        [Fact]
        public void AnOverrunTakesFiveArmiesEndingTheGameOrClearingTheDinoForAWhile()
        {
            // An overrun costs 5 armies: from 5 the game is lost at 0, and from 8 it goes on with
            // 3.
            foreach (int armies in new[] { 5, 8 })
            {
                using var play = Game(3, "Africa");
                P.EnemyChanceModifier = 1f;
                P.EnemyReturnCountdown = 0;
                // With one country to lose, the first dino gain overruns the player.
                P.EnemyCountriesToLose = 1;
                P.Armies = armies;
                var shown = Conquer(play, Play.Selectable[0], "GAMELOSE", "NEXTCOUNTRY");
                Said(shown, DialogueLines.Overrun);
                Assert.Equal(armies - 5, P.Armies);
                if (armies == 5)
                {
                    Assert.Equal(("GAMELOSE", true), (play.Phase, P.GameOver));
                    Said(shown, DialogueLines.OverrunLoss);
                    Assert.Single(P.EnemyCountries);
                }
                else
                {
                    Said(shown, DialogueLines.OverrunSurvive);
                    Assert.Empty(P.EnemyCountries);
                    // Surviving clears every dino country and sets a return countdown of 2.
                    Assert.Equal(2, P.EnemyReturnCountdown);
                    Assert.DoesNotContain("Map dino", play.Screen);
                }
            }
        }

        [Fact]
        public void TheDinoWaitsForItsCountdownAndNeverComesInANoDinoGame()
        {
            foreach (bool noDino in new[] { false, true })
            {
                using var play = noDino ? Game(2, "Europe", "NoDino") : Game(2, "Europe");
                P.EnemyChanceModifier = 1f;
                // With a countdown of 2, the first conquest brings no dino. In a dino game one
                // more conquest brings one, while a NoDino game stays clear through six.
                P.EnemyReturnCountdown = 2;
                Conquer(play, Play.Selectable[0]);
                Assert.Empty(P.EnemyCountries);
                for (int i = 0; i < (noDino ? 6 : 1); i++) Conquer(play, Play.Selectable[0]);
                Assert.Equal(noDino ? 0 : 1, P.EnemyCountries.Count);
                // In the NoDino game the chance modifier ends below zero, even though it was set
                // to 1 above.
                Assert.Equal(noDino, P.EnemyChanceModifier < 0);
            }
        }

        [Fact]
        public void ARevoltingCountryIsRetypedForIntelAndScoreOrCostsArmiesWhenWrong()
        {
            using var play = Game(4, "Africa", "NoDino");
            var shown = new List<string>();
            while (play.Phase != "REVOLTANSWER") shown = Conquer(play, Play.Selectable[0], "NEXTCOUNTRY", "REVOLTANSWER");
            Said(shown, DialogueLines.Revolt);
            string revolt = Play.Selected;
            Assert.Contains(revolt, P.ConqueredCountries);
            // The revolting country is an earlier conquest, not the newest one.
            Assert.NotEqual(P.ConqueredCountries.Last(), revolt);
            Assert.False(WMSK.instance.showCountryNames);
            // Country names are hidden, and the input shows one underscore per letter with spaces
            // kept; for example "South Africa" shows as "_____ ______".
            Assert.Contains("TextInput: " + new string(revolt.Select(c => c == ' ' ? ' ' : '_').ToArray()), play.Screen);
            // A revolt is worth 50 times the multiplier, rounded; a multiplier of 1.5 would add
            // 75.
            int score = P.Score + (int)(50 * P.ScoreMultiplyer + 0.5f);

            play.Type(revolt);
            Said(Advance(play, "NEXTCOUNTRY"), DialogueLines.RevoltSuccess);
            Assert.Equal((6, score, 5), (P.Intel, P.Score, P.Armies));
            Assert.Equal(new[] { revolt }, P.RevoltedCountries);

            while (play.Phase != "REVOLTANSWER") Conquer(play, Play.Selectable[0], "NEXTCOUNTRY", "REVOLTANSWER");
            Assert.NotEqual(revolt, Play.Selected);
            // A string of q's of the right length serves as a wrong answer.
            play.Type(new string('q', Play.Answer.Length));
            Said(Advance(play, "NEXTCOUNTRY"), DialogueLines.RevoltFailure);
            // The wrong answer costs an army as any wrong answer does, and the lost revolt another.
            Assert.Equal((6, 3), (P.Intel, P.Armies));
            Assert.Single(P.RevoltedCountries);
            // More than eight conquests on a continent still bring no mission offer.
            Assert.True(P.ConqueredCountries.Count > 8 && P.CurrentMissions.Count == 0, "continent games offer no missions");
        }

        [Fact]
        public void ARevoltSparesTheCountryJustTakenAndThoseThatRevoltedAndItsLastArmyLostEndsTheGame()
        {
            using var play = Game(12, "Africa", "NoDino");
            string spared = P.ConqueredCountries[0];
            while (play.Phase != "REVOLTANSWER")
            {
                // Before each conquest, every conquered country except the spared one is marked as
                // revolted. Since the country just taken is also exempt, any revolt must fall on
                // the spared one.
                P.RevoltedCountries = P.ConqueredCountries.Where(c => c != spared).ToList();
                Conquer(play, Play.Selectable[0], "NEXTCOUNTRY", "REVOLTANSWER");
            }
            Assert.Equal(spared, Play.Selected);

            // From 1 army, the wrong answer and the lost revolt each cost one, so armies end at -1
            // and the game is lost.
            P.Armies = 1;
            play.Type(new string('q', spared.Length));
            Advance(play, "GAMELOSE");
            // The wait gives the game-over screen time to show its Continue button.
            play.Run("wait 1");
            Assert.Equal(("GAMELOSE", -1, true), (play.Phase, P.Armies, P.GameOver));
            Assert.Contains("[ContinueGameOverButton] Continue", play.Screen);
        }

        [Fact]
        public void AWorldGameOffersThreeMissionsAfterEightConquestsAndShowsAndLocatesThePickedOne()
        {
            using var play = Game(5, "World", "NoDino");
            var shown = new List<string>();
            while (play.Phase != "MISSIONSELECT") shown.AddRange(Conquer(play, Play.Selectable[0], "NEXTCOUNTRY", "MISSIONSELECT"));
            // Nine countries means the first conquest plus eight more.
            Assert.Equal(9, P.ConqueredCountries.Count);
            Said(shown, DialogueLines.MissionFirst);
            Said(shown, DialogueLines.MissionSelect);
            var offered = Play.Field<List<Mission>>(Play.Loop, "GeneratedMissions");
            var groups = SuperweaponDetails.GetAllCountryLists();
            Assert.Equal(3, offered.Select(m => m.Title).Distinct().Count());
            // Each offered mission's countries are exactly the superweapon group under its title.
            Assert.All(offered, m => Assert.Equal(groups[m.Title], m.CountryList));
            Assert.Equal(("Superweapon", 1), (offered[0].Reward, offered[0].RewardNumber));
            var others = offered.Skip(1).Select(m => (m.Reward, m.RewardNumber)).ToList();
            // The other two offers are distinct rewards drawn from Armies 5, Intel 5 and Upgrades
            // 3.
            Assert.Equal(2, others.Distinct().Count());
            Assert.All(others, r => Assert.Contains(r, new[] { ("Armies", 5), ("Intel", 5), ("Upgrades", 3) }));
            for (int i = 0; i < 3; i++) Assert.Contains("[MissionButton" + (i + 1) + "] " + offered[i].Title, play.Screen);
            Assert.Contains("RewardIcon1: <SuperWepIcon>", play.Screen);
            // Confirm stays disabled until a mission is picked.
            Assert.Contains("[MissionConfirmButton] Confirm (not interactable)", play.Screen);

            play.Run("click MissionButton2", "click MissionConfirmButton");
            Advance(play, "NEXTCOUNTRY");
            var mission = Assert.Single(P.CurrentMissions);
            Assert.Same(offered[1], mission);
            var left = mission.CountryList.Where(c => !P.ConqueredCountries.Contains(c)).ToList();
            string screen = play.Screen;
            Assert.Contains("MissionNumber: 1/1", screen);
            Assert.Contains("MissionPanelText: " + mission.Title, screen);
            Assert.Contains("MissionProgressCount: " + (mission.CountryList.Count - left.Count) + "/" + mission.CountryList.Count, screen);
            Assert.Contains("RewardCount: +" + mission.RewardNumber, screen);
            Assert.Contains("MissionIcon: <" + System.IO.Path.GetFileName(mission.IconFilepath) + ">", screen);

            play.Run("click MissionLocateNextButton");
            // Locating centres the map view on the mission's first unconquered country.
            Assert.Equal(WMSK.instance.GetCountry(left[0]).center, WMSK.instance.viewCenter);
            Assert.Contains("Map: flying to ", play.Screen);
        }

        [Fact]
        public void ACompletedMissionPaysItsRewardAndBonus()
        {
            using var play = Game(5, "World", "NoDino");
            var rewards = new[] { ("Superweapon", 1), ("Armies", 5), ("Intel", 5), ("Upgrades", 3) };
            var targets = Play.Selectable.Take(4).ToList();
            // Four one-country missions cover each reward kind once, in the same order as the
            // expected array below.
            for (int i = 0; i < 4; i++) P.CurrentMissions.Add(new Mission { Title = "M" + i, Reward = rewards[i].Item1, RewardNumber = rewards[i].Item2, CountryList = { targets[i] } });

            for (int i = 0; i < 4; i++)
            {
                var expected = new[] { P.Superweapons, P.Armies, P.Intel, P.UpgradesAvailable };
                expected[i] += rewards[i].Item2;
                // Each completion adds a 500 bonus and the conquest's 100 times the multiplier,
                // rounded; with a multiplier of 1 that is 600 in all.
                int score = P.Score + 500 + (int)(100 * P.ScoreMultiplyer + 0.5f);
                Assert.Contains("Bravo! We have completed a mission and gained +" + rewards[i].Item2 + " " + rewards[i].Item1 + "!", Conquer(play, targets[i]));
                Assert.Equal(expected, new[] { P.Superweapons, P.Armies, P.Intel, P.UpgradesAvailable });
                Assert.Equal(score, P.Score);
                Assert.Equal("M" + i, P.CompletedMissionNames.Last());
                // A completed mission leaves the current list, so one fewer remains each round.
                Assert.Equal(3 - i, P.CurrentMissions.Count);
            }
            Assert.Contains("ACH_MISSION1", SteamUserStats.AchievementsSet);
        }

        [Fact]
        public void TheMissionPanelScrollsBetweenTwoMissionsAndLocatesEachUnconqueredCountryInTurn()
        {
            using var play = Game(5, "World", "NoDino");
            // These countries are neither selectable nor conquered, so locating them must move the
            // view.
            var far = WMSK.instance.countries.Select(c => c.name).Where(c => !Play.Selectable.Contains(c) && !P.ConqueredCountries.Contains(c)).Take(3).ToList();
            P.CurrentMissions.Add(new Mission { Title = "First", Reward = "Intel", RewardNumber = 5, CountryList = { P.ConqueredCountries[0], far[0], far[1] } });
            P.CurrentMissions.Add(new Mission { Title = "Second", Reward = "Armies", RewardNumber = 5, CountryList = { far[2] } });
            Conquer(play, Play.Selectable[0]);
            Assert.Contains("MissionNumber: 1/2", play.Screen);
            // Progress reads 1/3 because the first mission's list starts with a country already
            // conquered.
            Assert.Contains("MissionProgressCount: 1/3", play.Screen);
            Assert.Contains("[MissionLeftArrow] < (not interactable)", play.Screen);
            // Locating steps through the unconquered countries and wraps back to the first after
            // the last.
            foreach (var country in new[] { far[0], far[1], far[0] })
            {
                play.Run("click MissionLocateNextButton");
                Assert.Equal(WMSK.instance.GetCountry(country).center, WMSK.instance.viewCenter);
            }

            play.Run("click MissionRightArrow");
            string screen = play.Screen;
            Assert.Contains("MissionNumber: 2/2", screen);
            Assert.Contains("MissionPanelText: Second", screen);
            Assert.Contains("MissionProgressCount: 0/1", screen);
            Assert.Contains("[MissionRightArrow] > (not interactable)", screen);
            play.Run("click MissionLocateNextButton");
            Assert.Equal(WMSK.instance.GetCountry(far[2]).center, WMSK.instance.viewCenter);
            play.Run("click MissionLeftArrow");
            Assert.Contains("MissionPanelText: First", play.Screen);
        }

        /// <summary>
        /// The expected blast is the target plus its unconquered neighbours: those bordering its
        /// first region and those joined to it by a land link, keeping only names that are on the
        /// map. The target is appended after the filter, so it always counts.
        /// </summary>
        static List<string> Blast(string target) =>
            WMSK.instance.GetCountry(target).regions[0].neighbours.Select(r => r.entity.name)
                .Concat(Enumerable.Range(0, CountryDetails.LandLinks.GetLength(0)).SelectMany(i => CountryDetails.LandLinks[i, 0] == target ? new[] { CountryDetails.LandLinks[i, 1] } : CountryDetails.LandLinks[i, 1] == target ? new[] { CountryDetails.LandLinks[i, 0] } : new string[0]))
                .Where(c => WMSK.instance.GetCountryIndex(c) >= 0 && !P.ConqueredCountries.Contains(c)).Append(target).Distinct().ToList();

        [Fact]
        public void TheSuperweaponConquersTheAimedCountryAndItsUnconqueredNeighboursForOneCharge()
        {
            using var play = Game(7, "Africa", "NoDino");
            P.Superweapons = 1;
            Conquer(play, Play.Selectable[0]);
            play.Run("click SuperWeaponButton");
            Said(Advance(play, "SUPERWEAPONAIM"), DialogueLines.SuperWeaponAim);
            // While aiming, every unconquered country on the map is selectable.
            Assert.Equal(WMSK.instance.countries.Length - P.ConqueredCountries.Count, Play.Selectable.Count);

            // The target with the largest blast gives the broadest check.
            string target = Play.Selectable.OrderByDescending(c => Blast(c).Count).First();
            var blast = Blast(target);
            int conquered = P.ConqueredCountries.Count;
            Pick(play, target);
            Said(Advance(play, "NEXTCOUNTRY"), DialogueLines.SuperWeaponFire);
            // One charge conquers exactly the expected blast, no more and no fewer.
            Assert.Equal(conquered + blast.Count, P.ConqueredCountries.Count);
            Assert.All(blast, c => Assert.Contains(c, P.ConqueredCountries));
            Assert.Equal(0, P.Superweapons);
            Assert.DoesNotContain("SuperWeaponButton", play.Screen);
            Assert.Contains("ACH_SUPERWEAPON", SteamUserStats.AchievementsSet);
        }

        [Fact]
        public void TheSuperweaponCannotBeAimedAtAConqueredCountryAndFreesDinoCountriesInItsBlast()
        {
            using var play = Game(7, "Africa", "NoDino");
            P.Superweapons = 2;
            Conquer(play, Play.Selectable[0]);
            string target = Play.Selectable[0];
            var blast = Blast(target);
            // Two countries in the blast become dino, and the first of them is also half-dino.
            P.EnemyCountries.AddRange(blast.Take(2));
            P.HalfEnemyCountries.Add(blast[0]);
            play.Run("click SuperWeaponButton");
            Advance(play, "SUPERWEAPONAIM");
            // A click on a conquered country neither fires nor leaves the aiming phase, so both
            // charges remain.
            play.Run("wait 0.5", "country " + P.ConqueredCountries[0], "wait 0.5");
            Assert.Equal(("SUPERWEAPONAIM", 2), (play.Phase, P.Superweapons));

            Pick(play, target);
            Advance(play, "NEXTCOUNTRY");
            Assert.Equal(1, P.Superweapons);
            // The blast clears every dino and half-dino country it hits.
            Assert.Empty(P.EnemyCountries.Concat(P.HalfEnemyCountries));
            // With one charge left, the button stays on screen.
            Assert.Contains("[SuperWeaponButton] Superweapon", play.Screen);
        }
    }
}
