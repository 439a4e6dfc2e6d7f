/*
 * Drives the game through the Play harness: start-up to the menu, a new world game, a continued
 * save, and a lost game. Each test sends click, wait and phase commands and reads the rendered
 * screen text, Play.Player and Manager.Instance. Each continue test runs a first session, moves
 * its data folder aside, then opens a second Play on that folder so the second session starts from
 * the first one's files.
 */
using System.Linq;
using UnityEngine.UI;
using WorldMapStrategyKit;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheLoadingScreenGivesWayToTheMenuAndANewWorldGameAsksForTheFirstCountry()
        {
            using var play = new Play(data: Play.DataWith(Play.Unlocked("ACH_WIN0")));
            Assert.Contains("LoadingText: Loading...", play.Opening);
            // Only the text after LoadingText is searched, so the Play button must come after the
            // loading text.
            Assert.Contains("[Play] Play", play.Opening.Split("LoadingText")[1]);

            play.Run("click Play", "click World");
            play.ToPhase("FIRSTCOUNTRY");

            Assert.Equal(("World", "World", false, 9, true), (Play.Player.Continent, Play.Player.ContinentFile, Play.Player.IsContinentGame, Play.Player.BonusUpgrades, Play.Player.CountryMode));
            Assert.Equal(177, WMSK.instance.countries.Length);
            // Every letter becomes '_' and spaces stay, so Central African Republic gives _______
            // _______ ________.
            string mask = new string(Play.Selected.Select(c => c == ' ' ? ' ' : '_').ToArray());
            Assert.Contains("TextInput: " + mask, play.Screen);
        }

        [Fact]
        public void ContinueResumesTheSavedGame()
        {
            string data;
            string conquered;
            using (var first = new Play(seed: 3))
            {
                first.Start("Europe");
                first.ToPhase("FIRSTCOUNTRY");
                conquered = Play.Selected;
                // The large negative trivia chance keeps a question out of this conquest, so the
                // game goes on to NEXTCOUNTRY.
                Play.Player.TriviaChanceModifier = -10f;
                first.Type(Play.Answer);
                first.ToPhase("NEXTCOUNTRY");
                first.Run("wait 0.5");
                data = first.Data + "-kept";
                // The folder is moved while first is still open, and second then opens it at its
                // new path.
                System.IO.Directory.Move(first.Data, data);
            }
            using var second = new Play(data: data);
            Assert.True(Play.Find("Continue").GetComponent<Button>().interactable);
            second.Run("click Continue");
            second.ToPhase("NEXTCOUNTRY");
            Assert.True(Manager.Instance.GameContinued);
            Assert.Equal(new[] { conquered }, Play.Player.ConqueredCountries);
            Assert.Contains("Map conquered: " + conquered, second.Screen);
        }

        [Fact]
        public void ContinueIsNotOfferedForASaveWithNothingConquered()
        {
            string data;
            using (var first = new Play())
            {
                first.Start("Africa");
                first.ToPhase("FIRSTCOUNTRY");
                first.Run("wait 0.5");
                Assert.True(SaveLoad.SaveExists());
                data = first.Data + "-kept";
                System.IO.Directory.Move(first.Data, data);
            }
            using var second = new Play(data: data);
            Assert.Contains("Continue is not interactable", second.Run("click Continue"));
        }

        [Fact]
        public void ALostGameShowsItsScoreAndTheNextGameStartsFresh()
        {
            using var play = new Play();
            play.Start("Africa");
            play.ToPhase("FIRSTCOUNTRY");
            // With one army, a single wrong full answer leaves none and ends the game. The answer
            // is all q's of the right length.
            Play.Player.Armies = 1;
            play.Type(new string('q', Play.Answer.Length));
            play.ToPhase("GAMELOSE");
            Assert.True(Play.Player.GameOver);

            play.Run("click ContinueGameOverButton");
            // A lost game with no conquests scores zero and shows no new-highscore text.
            Assert.Contains("ScoreText: Reparations: 0 billion", play.Screen);
            Assert.DoesNotContain("NewHighscoreText", play.Screen);
            Assert.False(Play.Find("Continue").GetComponent<Button>().interactable);

            play.Run("click ReturnToMenu", "click Play", "click Europe");
            play.ToPhase("FIRSTCOUNTRY");
            // A fresh game restores five armies and an empty conquest list, and Manager does not
            // count it as a same-session restart.
            Assert.Equal((5, 0, "Europe"), (Play.Player.Armies, Play.Player.ConqueredCountries.Count, Play.Player.Continent));
            Assert.False(Manager.Instance.SameSessionRestart);
            Assert.Contains("TextInput: _", play.Screen);
        }
    }
}
