/*
 * Checks that SaveLoad round-trips game state and that CSVReader parses quoted fields, with each
 * test in its own temporary folder. The constructor creates that folder and points
 * Application.persistentDataPath at it, so saves and loads land there. Dispose deletes the folder
 * afterwards. The save test writes a Player and a Progress, loads both into null references, and
 * compares nested lists, dictionaries and records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps folders apart. xUnit builds a fresh instance for each
        /// test, so no test sees another test's saves.
        /// </summary>
        readonly string data = Path.Combine(Path.GetTempPath(), "gq-save-" + Guid.NewGuid().ToString("N"));

        public SaveTests()
        {
            Directory.CreateDirectory(data);
            Application.persistentDataPath = data;
        }

        /// <summary>
        /// The recursive delete removes whatever the test saved; xUnit calls it after each test.
        /// </summary>
        public void Dispose() => Directory.Delete(data, true);

        [Fact]
        public void PlayerAndProgressComeBackFromTheirSaves()
        {
            var player = new Player { Continent = "Europe", Score = 1234, FlagMode = true };
            player.ConqueredCountries.Add("France");
            player.IncorrectTriviaAnswers[3] = new List<string> { "Paris" };
            player.HintedCountries["Spain"] = "Sp___";
            player.CurrentMissions.Add(new Mission { Title = "Nuclear Powers", Reward = "Intel", RewardNumber = 5, CountryList = { "France", "India" } });
            player.FlagMultiData.Add(new FlagMultiValues { Country = "Italy", IncorrectCountries = new List<string> { "Malta" }, DisabledCountries = new List<string>() });
            var progress = new Progress { FlagHighscore = 900 };
            progress.AchievementProgress["ACH_TRIVIA1"] = 4;
            progress.MedalProgress.Add(new MedalData("MED_FLAG1", "Europe", 2));

            SaveLoad.Save(player);
            SaveLoad.SaveProgress(progress);
            // Load and LoadProgress fill their ref arguments, so starting from null shows that the
            // asserted values came from disk.
            Player loaded = null;
            Progress loadedProgress = null;
            SaveLoad.Load(ref loaded);
            SaveLoad.LoadProgress(ref loadedProgress);

            Assert.Equal(("Europe", 1234, true), (loaded.Continent, loaded.Score, loaded.FlagMode));
            Assert.Equal(new[] { "France" }, loaded.ConqueredCountries);
            Assert.Equal("Paris", loaded.IncorrectTriviaAnswers[3][0]);
            Assert.Equal("Sp___", loaded.HintedCountries["Spain"]);
            Assert.Equal(new[] { "France", "India" }, loaded.CurrentMissions[0].CountryList);
            Assert.Equal("Malta", loaded.FlagMultiData[0].IncorrectCountries[0]);
            Assert.Equal(900, loadedProgress.FlagHighscore);
            Assert.Equal(4, loadedProgress.AchievementProgress["ACH_TRIVIA1"]);
            Assert.Equal(("MED_FLAG1", "Europe", 2), (loadedProgress.MedalProgress[0].ID, loadedProgress.MedalProgress[0].Continent, loadedProgress.MedalProgress[0].Count));
        }

        [Serializable]
        public class Intruder { public string Payload = "x"; }

        [Fact]
        public void ALoadRefusesATypeTheBinderDoesNotList()
        {
            // saveData.gd in the data folder is the file Load reads, so the next Load meets
            // Intruder, a type it is expected to reject.
            using (var file = File.Create(Path.Combine(data, "saveData.gd")))
            {
                new BinaryFormatter().Serialize(file, new Intruder());
            }
            Player loaded = null;
            Assert.Throws<SerializationException>(() => SaveLoad.Load(ref loaded));
        }

        [Fact]
        public void CsvFieldsMayHoldQuotedCommasAndQuotes()
        {
            Directory.CreateDirectory(Path.Combine(data, "Resources"));
            // The header ends in CRLF and the rows in LF. The quoted Notes field holds a comma and
            // doubled quotes. A blank line follows, then a row whose last field is empty. Two rows
            // are expected, with Notes reading Typed "without", the apostrophe.
            File.WriteAllText(Path.Combine(data, "Resources", "Sample.csv"), "Country,Capital,Notes\r\nChad,Ndjamena,\"Typed \"\"without\"\", the apostrophe\"\n\nPeru,Lima,\n");
            var root = Resources.Root;
            Resources.Root = Path.Combine(data, "Resources");
            try
            {
                var rows = CSVReader.Read("Sample");
                Assert.Equal(2, rows.Count);
                Assert.Equal("Typed \"without\", the apostrophe", rows[0]["Notes"]);
                Assert.Equal(("Peru", "Lima", ""), ((string)rows[1]["Country"], (string)rows[1]["Capital"], (string)rows[1]["Notes"]));
            }
            finally { Resources.Root = root; }
        }
    }
}
