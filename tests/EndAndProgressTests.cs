using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using WorldMapStrategyKit;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Covers how a game ends (score, medals, achievements, high scores) and what carries over into
    /// a new game on the same data.
    /// </summary>
    public class EndAndProgressTests
    {
        /// <summary>Conquers every map country but the selected one, as a long game would have.</summary>
        static void AllButTheSelected() =>
            Play.Player.ConqueredCountries.AddRange(WMSK.instance.countries.Select(c => c.name).Where(n => n != Play.Selected));

        [Fact]
        public void AnsweringTheLastCountryWinsWithABonusAMedalAnAchievementAndANewHighScore()
        {
            using var play = new Play(seed: 4);
            play.Start("Europe");
            play.ToPhase("FIRSTCOUNTRY");
            // Runs once the first country is chosen, so the only country left unconquered is the
            // one about to be answered.
            AllButTheSelected();
            play.Type(Play.Answer);
            play.ToPhase("GAMEWIN");

            Assert.True(Play.Player.GameOver);
            Assert.Equal(3100, Play.Player.Score);
            Assert.Contains("Win Bonus 3100", play.Screen);
            Assert.Equal(new[] { "ACH_WIN0" }, SteamUserStats.AchievementsSet);
            Assert.Contains("trigger AchieveAppear", Play.Find("AchievementNotification").GetComponent<Animator>().History);
            Assert.Contains("AchievementTitle: Continental", play.Screen);
            var medal = Assert.Single(Manager.PlayerProgress.MedalProgress);
            Assert.Equal(("MED_COUNTRY1", "Europe", 1), (medal.ID, medal.Continent, medal.Count));
            // Reads the progress back from disk, so the medal and high score must already be saved
            // when GAMEWIN is reached.
            Progress saved = null;
            SaveLoad.LoadProgress(ref saved);
            Assert.Equal((3100, "MED_COUNTRY1"), (saved.CountryHighscore, saved.MedalProgress.Single().ID));

            // The high-score and new-medal panels are only checked after the game-over screen is
            // continued past.
            play.Run("click ContinueGameOverButton");
            Assert.Contains("ScoreText: Reparations: 3100 billion", play.Screen);
            Assert.Contains("NewHighscoreText: New high score!", play.Screen);
            Assert.Equal("MED_COUNTRY1", Play.Find("NewMedalsPanel").transform.GetChild(0).name);
        }

        [Fact]
        public void TheMultiplierRisesToMaxAWrongAnswerBreaksItAndALossUnlocksItsAchievementOffSteam()
        {
            using var play = new Play(seed: 4);
            play.Start("Europe", "NoDino");
            play.ToPhase("FIRSTCOUNTRY");
            (Play.Player.ScoreMultiplyer, Play.Player.TriviaChanceModifier, Manager.PlayerProgress.UpgradeTutFlag) = (1.8f, -10f, true);
            // The values set above: 1.8 is one step below the 2.0 cap, -10 keeps trivia from
            // following the answer, and the upgrade flag keeps its tutorial from pausing the game.
            play.Type(Play.Answer);
            Assert.Equal((180, 2f), (Play.Player.Score, Play.Player.ScoreMultiplyer));
            Assert.Contains("ScoreMultiplierHUD: x2.0 / MAX", play.Screen);
            Assert.True(Play.Find("ScoreMaxGlow").activeSelf);

            play.ToPhase("NEXTCOUNTRY");
            play.Run("wait 0.5", "country " + Play.Field<System.Collections.Generic.List<string>>(Play.Loop, "SelectableCountries")[0]);
            play.ToPhase("ANSWERCOUNTRY");
            // With a single army left, the wrong answer below ends the game.
            Play.Player.Armies = 1;
            // With the Steam object inactive, the loss is counted only in local progress, so
            // nothing reaches SteamUserStats.
            Play.Find("steamManager").SetActive(false);
            // A run of 'q' as long as the answer is a full-length wrong entry.
            play.Type(new string('q', Play.Answer.Length));
            Assert.Equal(1f, Play.Player.ScoreMultiplyer);
            Assert.Contains("ScoreMultiplierHUD: x1.0", play.Screen);
            Assert.False(Play.Find("ScoreMaxGlow").activeSelf);
            play.ToPhase("GAMELOSE");

            Assert.Equal(1, Manager.PlayerProgress.AchievementProgress["ACH_LOSE"]);
            Assert.Contains("AchievementTitle: Back to the Drawing Board", play.Screen);
            Assert.Empty(SteamUserStats.AchievementsSet);
            Assert.Empty(Manager.PlayerProgress.MedalProgress);
            // A lost game still records its 180 as the country high score.
            Assert.Equal(180, Manager.PlayerProgress.CountryHighscore);
        }

        [Fact]
        public void AWorldWinInCapitalsUpsideDownAndHardcoreEarnsEachMedalButNotAHighScoreBelowTheModesBest()
        {
            // ACH_WIN0 is what makes World selectable; the capital best of 90000 sits above this
            // game's final score.
            var progress = Play.Unlocked("ACH_WIN0");
            progress.CapitalHighscore = 90000;
            using var play = new Play(seed: 5, data: Play.DataWith(progress));
            play.Start("World", "Capitals", "UpsideDown", "Hardcore");
            play.ToPhase("FIRSTCOUNTRY");
            AllButTheSelected();
            // 38000 − 34900 leaves 3100 for the last answer and the win bonus together.
            Play.Player.Score = 34900;
            play.Type(Play.Answer);
            play.ToPhase("GAMEWIN");

            Assert.Equal(38000, Play.Player.Score);
            Assert.Equal(new[] { "ACH_WIN1", "ACH_CAPITALS2", "ACH_DOWNUNDER2", "ACH_WIN2" }, SteamUserStats.AchievementsSet);
            // Medals for World are compared by ID alone; any other medal has its continent
            // appended.
            Assert.Equal(new[] { "MED_CAPITAL3", "MED_DOWNUNDER", "MED_HARDCORE" }, Manager.PlayerProgress.MedalProgress.Select(m => m.ID + (m.Continent == "World" ? "" : m.Continent)));
            // A capitals game leaves the country high score untouched at 0.
            Assert.Equal((90000, 0), (Manager.PlayerProgress.CapitalHighscore, Manager.PlayerProgress.CountryHighscore));
            play.Run("click ContinueGameOverButton");
            Assert.DoesNotContain("NewHighscoreText", play.Screen);
            Assert.Equal(3, Play.Find("NewMedalsPanel").transform.childCount);
        }

        [Fact]
        public void ANewGameOnTheSameDataKeepsTheDiscoveredCountriesTutorialFlagsAndAutosavedAchievementProgress()
        {
            string data, first;
            using (var play = new Play(seed: 6))
            {
                play.Start("Europe", "NoDino");
                play.ToPhase("FIRSTCOUNTRY");
                first = Play.Selected;
                // A modifier of 10 makes a trivia question follow the answer.
                Play.Player.TriviaChanceModifier = 10f;
                play.Type(Play.Answer);
                play.ToPhase("TRIVIAANSWER");
                string answer = Play.Field<Question>(Play.Loop, "CurrentQuestion").CorrectAnswer;
                play.Run("click " + Play.AnswerButton(answer));
                play.ToPhase("NEXTCOUNTRY");
                play.Run("wait 0.5");
                // The data folder is moved to a new name and opened again by the second Play.
                data = play.Data + "-kept";
                Directory.Move(play.Data, data);
            }
            using var second = new Play(data: data);
            // 1/10 shows that the single correct trivia answer was saved during play, without the
            // game being finished.
            Assert.Contains("Title: Know-It-All\n  Description: Answer 10 trivia questions correctly\n  Progress: 1/10", second.Run("click Achievements", "show"));
            second.Run("click CloseAchievements");
            second.Start("Europe");
            // The tutorial flags carry over: no tutorial shows, so the game is not paused.
            Assert.False(Play.Find("TutorialCanvas").GetComponent<Canvas>().enabled);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(new[] { first }, Manager.PlayerProgress.DiscoveredCountries);
            var item = Play.Find("EuropePanel").transform.Find(first).GetComponent<Text>();
            // A country found in an earlier game is listed in grey; one found in the current game
            // is white.
            Assert.Equal((first, Color.gray), (item.text, item.color));
        }
    }
}
