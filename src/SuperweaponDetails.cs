/*
 * Builds named groups of countries and adds a randomly chosen group to a caller's dictionary,
 * keyed by group name. GetAllCountryLists assembles eleven groups on each call: three are read
 * from the live map by continent, and the other eight are fixed name lists. The two random-pick
 * methods rebuild that table and draw entries by position. They keep drawing until they find a key
 * the caller's dictionary lacks (and, in the second method, one that is not excluded), then add
 * that key with its list. No state is kept between calls, so every pick gets freshly built lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using WorldMapStrategyKit;

public static class SuperweaponDetails {
  /// <summary>
  /// Collects the names of map countries whose continent string equals the given one exactly. A
  /// continent with no match gives an empty list rather than null, so the group is still added.
  /// </summary>
  static List<string> GetCountriesInContinent(WMSK map, string continent) {
    var countriesInContinent = new List<string>();

    foreach(var country in map.countries) {
      if(country.continent == continent) {
        countriesInContinent.Add(country.name);
      }
    }
    return countriesInContinent;
  }

  /// <summary>
  /// Each call scans WMSK.instance, so these three groups reflect whatever country data the map
  /// holds at that moment. Each key is also the continent string being matched.
  /// </summary>
  static void AddAllContinentLists(Dictionary<string, List<string>> outputDictionary) {
    outputDictionary.Add("The Americas", GetCountriesInContinent(WMSK.instance, "The Americas"));
    outputDictionary.Add("West-Central Asia", GetCountriesInContinent(WMSK.instance, "West-Central Asia"));
    outputDictionary.Add("Asia-Pacific", GetCountriesInContinent(WMSK.instance, "Asia-Pacific"));
  }

  static void AddSpanishLanguageCountries(Dictionary<string, List<string>> outputDictionary) {
    var spanishLanguageCountries = new List<string> {
        "Mexico",
        "Colombia",
        "Spain",
        "Argentina",
        "Peru",
        "Venezuela",
        "Chile",
        "Ecuador",
        "Guatemala",
        "Cuba",
        "Bolivia",
        "Dominican Republic",
        "Honduras",
        "Paraguay",
        "El Salvador",
        "Nicaragua",
        "Costa Rica",
        "Puerto Rico",
        "Panama",
        "Uruguay",
        "Equatorial Guinea",
    };

    outputDictionary.Add("Spanish-Language Countries", spanishLanguageCountries);
  }

  static void AddFormerSovietCountries(Dictionary<string, List<string>> outputDictionary) {
    var formerSovietCountries = new List<string> {
        "Russia",
        "Ukraine",
        "Uzbekistan",
        "Kazakhstan",
        "Belarus",
        "Azerbaijan",
        "Tajikistan",
        "Kyrgyzstan",
        "Turkmenistan",
        "Georgia",
        "Moldova",
        "Lithuania",
        "Armenia",
        "Latvia",
        "Estonia",
    };

    outputDictionary.Add("Former Soviet Countries", formerSovietCountries);
  }

  static void AddEurozoneCountries(Dictionary<string, List<string>> outputDictionary) {
    // Names may sit in several groups: Spain is also in the Spanish-language group, and Estonia,
    // Latvia and Lithuania are also in the former Soviet group. Each group is its own list, so
    // this overlap is allowed.
    var eurozoneCountries = new List<string> {
        "Austria",
        "Belgium",
        "Cyprus",
        "Estonia",
        "Finland",
        "France",
        "Germany",
        "Greece",
        "Ireland",
        "Italy",
        "Latvia",
        "Lithuania",
        "Luxembourg",
        "Netherlands",
        "Portugal",
        "Slovakia",
        "Slovenia",
        "Spain",
    };

    outputDictionary.Add("Eurozone Countries", eurozoneCountries);
  }

  static void AddFormerFrenchColonies(Dictionary<string, List<string>> outputDictionary) {
    var formerFrenchColonies = new List<string> {
        "French Guiana",
        "Vietnam",
        "Algeria",
        "Morocco",
        "Mozambique",
        "Madagascar",
        "Syria",
        "Ivory Coast",
        "Cameroon",
        "Burkina Faso",
        "Niger",
        "Mali",
        "Cambodia",
        "Senegal",
        "Chad",
        "Guinea",
        "Tunisia",
        "Haiti",
        "Benin",
        "Togo",
        "Laos",
        "Central African Republic",
        "Republic of Congo",
        "Lebanon",
        "Mauritania",
        "Gabon",
        "Djibouti",
    };

    outputDictionary.Add("Former French Colonies", formerFrenchColonies);
  }

  static void AddNuclearPowers(Dictionary<string, List<string>> outputDictionary) {
    var nuclearPowers = new List<string> {
        "United States of America",
        "Russia",
        "United Kingdom",
        "France",
        "China",
        "India",
        "Israel",
        "Pakistan",
        "North Korea",
    };

    outputDictionary.Add("Nuclear Powers", nuclearPowers);
  }

  static void AddPopulousCountries(Dictionary<string, List<string>> outputDictionary) {
    var populousCountries = new List<string> {
        "China",
        "India",
        "United States of America",
        "Indonesia",
        "Brazil",
        "Pakistan",
        "Nigeria",
        "Bangladesh",
        "Russia",
        "Mexico",
        "Japan",
        "Ethiopia",
        "Philippines",
        "Egypt",
        "Vietnam",
        "Democratic Republic of the Congo",
        "Germany",
        "Iran",
        "Turkey",
    };

    outputDictionary.Add("Populous Countries (80m+)", populousCountries);
  }

  static void AddIslamicCountries(Dictionary<string, List<string>> outputDictionary) {
    var islamicCountries = new List<string> {
        "Afghanistan",
        "Iran",
        "Mauritania",
        "Pakistan",
        "Saudi Arabia",
        "Oman",
        "Yemen",
        "Algeria",
        "Egypt",
        "Iraq",
        "Jordan",
        "Kuwait",
        "Libya",
        "Malaysia",
        "Morocco",
        "Qatar",
        "Bangladesh",
        "Djibouti",
        "Somalia",
        "Tunisia",
        "United Arab Emirates",
        "Brunei",
        "Lebanon",
    };

    outputDictionary.Add("Official Islamic States", islamicCountries);
  }

  static void AddOPECCountries(Dictionary<string, List<string>> outputDictionary) {
    var OPECCountries = new List<string> {
        "Algeria",
        "Angola",
        "Ecuador",
        "Equatorial Guinea",
        "Gabon",
        "Iran",
        "Iraq",
        "Kuwait",
        "Libya",
        "Nigeria",
        "Republic of Congo",
        "Saudi Arabia",
        "United Arab Emirates",
        "Venezuela",
    };

    outputDictionary.Add("Petroleum Exporting Countries (OPEC)", OPECCountries);
  }

  /// <summary>
  /// All keys are distinct literal strings, so none of the Dictionary.Add calls below can throw for
  /// a duplicate. A new group needs a key unlike all of these, or Add throws ArgumentException.
  /// </summary>
  public static Dictionary<string, List<string>> GetAllCountryLists() {
    var AllCountryLists = new Dictionary<string, List<string>>();

    AddSpanishLanguageCountries(AllCountryLists);
    AddAllContinentLists(AllCountryLists);
    AddFormerSovietCountries(AllCountryLists);
    AddEurozoneCountries(AllCountryLists);
    AddFormerFrenchColonies(AllCountryLists);
    AddNuclearPowers(AllCountryLists);
    AddPopulousCountries(AllCountryLists);
    AddIslamicCountries(AllCountryLists);
    AddOPECCountries(AllCountryLists);

    return AllCountryLists;
  }

  public static void AddRandomCountryList(Dictionary<string, List<string>> existingSuperweaponList) {
    var allCountryLists = GetAllCountryLists();
    // Unity's integer Random.Range excludes its upper bound, so with eleven groups the index runs
    // from 0 to 10 and every entry can be drawn.
    string selectedKey = allCountryLists.ElementAt(Random.Range(0, allCountryLists.Count)).Key;

    // Keeps drawing until the key is absent from the caller's dictionary. The loop only ends once
    // such a key exists, so the caller must leave at least one of the eleven groups out.
    while(existingSuperweaponList.ContainsKey(selectedKey)) {
      selectedKey = allCountryLists.ElementAt(Random.Range(0, allCountryLists.Count)).Key;
    }
    // The key is known to be absent here, so this Add cannot throw for a duplicate.
    existingSuperweaponList.Add(selectedKey, allCountryLists[selectedKey]);
  }
  
  /// <summary>
  /// Draws the same way as AddRandomCountryList, but also skips keys in exclusionKeyList. That list
  /// must not be null, and at least one group must be neither present nor excluded for the loop to
  /// end.
  /// </summary>
  public static void AddRandomCountryListExcluding(Dictionary<string, List<string>> existingSuperweaponList, List<string> exclusionKeyList) {
    var allCountryLists = GetAllCountryLists();
    string selectedKey = allCountryLists.ElementAt(Random.Range(0, allCountryLists.Count)).Key;

    while(existingSuperweaponList.ContainsKey(selectedKey) || exclusionKeyList.Contains(selectedKey)) {
      selectedKey = allCountryLists.ElementAt(Random.Range(0, allCountryLists.Count)).Key;
    }
    existingSuperweaponList.Add(selectedKey, allCountryLists[selectedKey]);
  }
}
