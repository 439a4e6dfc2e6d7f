/*
 * Checks that the game's data files agree with the world map. It starts a World game at the
 * FIRSTCOUNTRY phase and takes a snapshot of every country's name and continent. Each country must
 * then have a capital, a question row and a flag sprite, and no two countries may share a capital.
 * Every country named in the land links or the superweapon lists must be on the map. Each
 * continent's geodata file must hold exactly that continent's countries, in map order. The upgrade
 * and achievement assets must match their enums.
 */
using System;
using System.Linq;
using UnityEngine;
using WorldMapStrategyKit;
using Xunit;

namespace Tests
{
    public class DataTests
    {
        [Fact]
        public void TheDataHoldsWhatTheJobsRestOn()
        {
            // A world game's setup loads the world map and places the labels that SetUpLabelCentres names.
            using var play = new Play(data: Play.DataWith(Play.Unlocked("ACH_WIN0")));
            play.Start("World");
            play.ToPhase("FIRSTCOUNTRY");
            var map = WMSK.instance;
            // The snapshot is taken before the loop below, because SetCountryGeoData replaces
            // map.countries and the expected lists come from this copy.
            var world = map.countries.Select(c => (c.name, c.continent)).ToList();
            var questions = CSVReader.Read("CountryQuestions");

            Assert.All(world, c =>
            {
                Assert.NotEqual("no capital found", Play.Loop.GetCapitalFromCountryName(c.name));
                Assert.Contains(questions, q => (string)q["Country"] == c.name);
                Assert.NotNull(Resources.Load<Sprite>("Flags/" + c.name));
            });
            var capitals = world.Select(c => Play.Loop.GetCapitalFromCountryName(c.name)).ToList();
            // If two countries returned the same capital, Distinct would shrink the count and the
            // test would fail.
            Assert.Equal(capitals.Count, capitals.Distinct().Count());

            // Cast flattens the two-dimensional LandLinks table, so names from both columns are
            // checked.
            var named = CountryDetails.LandLinks.Cast<string>().Concat(SuperweaponDetails.GetAllCountryLists().SelectMany(l => l.Value));
            Assert.All(named, n => Assert.True(map.GetCountryIndex(n) >= 0, n + " is not on the world map"));

            // Each file name is paired with the continent label used in the data, which differs
            // for the multi-word continents.
            foreach (var (file, continent) in new[] { ("Africa", "Africa"), ("Europe", "Europe"), ("AsiaPacific", "Asia-Pacific"), ("TheAmericas", "The Americas"), ("WestCentralAsia", "West-Central Asia") })
            {
                map.SetCountryGeoData(Resources.Load<TextAsset>(map.geodataResourcesPath + file).text);
                var expected = world.Where(c => c.continent == continent).ToList();
                // Assert.Equal compares sequences element by element, so the file must also keep
                // the world map's country order.
                Assert.Equal(expected, map.countries.Select(c => (c.name, c.continent)));
                Assert.True(expected.Count >= 6, continent);
            }

            var upgrades = Resources.Load<UpgradeDatabase>("UpgradeDatabase");
            // Enum.Parse throws on an ID with no UpgradeID member, which fails the test.
            Assert.All(upgrades.UpgradesT1.Concat(upgrades.UpgradesT2).Concat(upgrades.UpgradesT3), u => Enum.Parse<UpgradeID>(u.ID));
            Assert.True(upgrades.UpgradesT1.Count >= 2);
            Assert.Equal(Enum.GetNames<AchievementID>(), Resources.Load<AchievementDatabase>("AchievementDatabase").Achievements.Select(a => a.ID));
        }
    }
}
