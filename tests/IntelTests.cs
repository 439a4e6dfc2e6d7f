using System.Linq;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Covers how intel reveals letters or rules out flags, and what each press costs.
    /// </summary>
    public class IntelTests
    {
        [Fact]
        public void IntelLocksAThirdOfTheLettersAPressUntilTheCountryIsConquered()
        {
            using var play = new Play(seed: 2);
            play.Start("Africa");
            play.ToPhase("FIRSTCOUNTRY");
            string country = Play.Selected;
            int letters = country.Count(c => c != ' ');

            play.Run("click IntelButton", "wait 1");
            string input = Play.Field<string>(Play.Loop, "InputText");
            Assert.Equal(4, Play.Player.Intel);
            // A third of the letters, rounded up, with spaces not counted: 8 letters give (8 + 2)
            // / 3 = 3 per press.
            Assert.Equal((letters + 2) / 3, input.Count(char.IsUpper));
            // Revealed letters appear upper-case at their own position in the input.
            Assert.All(Enumerable.Range(0, input.Length).Where(i => char.IsUpper(input[i])), i => Assert.Equal(char.ToUpper(country[i]), input[i]));
            Assert.Contains("TextInput: " + input, play.Screen);

            // Keeps pressing intel for as long as the button is shown, until the country is
            // conquered.
            play.Until(() =>
            {
                if (Play.Find("IntelButton").activeInHierarchy) play.Run("click IntelButton", "wait 1");
                return Play.Player.ConqueredCountries.Contains(country);
            });
            int perPress = (letters + 2) / 3;
            // Intel starts at 5 and a full reveal needs ceil(letters / perPress) presses: 8
            // letters need 3 presses, leaving 2.
            Assert.Equal(5 - (letters + perPress - 1) / perPress, Play.Player.Intel);
        }

        [Fact]
        public void FlagIntelRulesOutOneWrongFlagAPressUntilOnlyTheRightOneIsLeft()
        {
            using var play = new Play(seed: 2);
            play.Start("Europe", "Flags");
            play.ToPhase("FIRSTCOUNTRY");
            string country = Play.Selected;
            var flags = Enumerable.Range(1, 4).Select(i => Play.Find("MutliFlag" + i).GetComponent<Button>()).ToList();
            Assert.Contains("<" + country + ">", play.Screen);

            for (int press = 1; press <= 3; press++)
            {
                play.Run("click IntelButton");
                Assert.Equal(5 - press, Play.Player.Intel);
                Assert.Equal(press, flags.Count(f => !f.interactable));
            }
            var disabled = Play.Player.FlagMultiData.Single(f => f.Country == country).DisabledCountries;
            Assert.Equal(3, disabled.Count);
            Assert.DoesNotContain(country, disabled);
            // Once three wrong flags are out, the button stops responding and no more intel is
            // spent.
            Assert.Contains("IntelButton is not interactable", play.Run("click IntelButton"));
            Assert.Equal(2, Play.Player.Intel);
        }
    }
}
