/*
 * Holds extra adjacency links between countries, mostly sea crossings and island chains, as a
 * fixed table of name pairs. Each row is one link written in one order only, so finding every
 * neighbour of a country means checking both columns. Lookups have to use the exact spelling here,
 * e.g. "United States of America".
 */
using UnityEngine;

public static class CountryDetails
{
    /// <summary>
    /// A two-column array: LandLinks[i, 0] and LandLinks[i, 1] are the two ends of link i, and
    /// GetLength(0) gives the number of links.
    /// </summary>
    public static string[,] LandLinks = new string[,]{

        { "United States of America", "The Bahamas"},
        { "United States of America", "Cuba"},
        { "The Bahamas", "Cuba"},
        { "Cuba", "Jamaica"},

        { "Mexico", "Cuba"},
        { "Haiti", "Cuba"},
        { "Jamaica", "Haiti"},
        { "Jamaica", "Nicaragua"},
        { "Jamaica", "Honduras"},

        { "Dominican Republic", "Puerto Rico"},
        { "Venezuela", "Trinidad and Tobago"},
        { "Puerto Rico", "Saint Lucia"},
        { "Puerto Rico", "Barbados"},
        { "Puerto Rico", "Grenada"},
        { "Trinidad and Tobago", "Saint Lucia"},
        { "Trinidad and Tobago", "Barbados"},
        { "Trinidad and Tobago", "Grenada"},
        { "Barbados", "Grenada"},
        { "Barbados", "Saint Lucia"},
        { "Saint Lucia", "Grenada"},
        { "Argentina", "Falkland Islands" },
        { "Brazil", "Sierra Leone" },
        { "Brazil", "Guinea" },

        { "Canada", "Greenland" },
        { "Greenland", "Iceland" },
        { "Iceland", "Ireland" },
        { "United Kingdom", "Ireland"},
        { "United Kingdom", "Iceland" },
        { "United Kingdom", "France" },
        { "United Kingdom", "Belgium" },
        { "United Kingdom", "Netherlands" },
        { "Denmark", "Sweden" },
        { "Denmark", "Norway"},

        { "Russia", "United States of America"},
        { "Spain", "Morocco"},
        { "Turkey", "Cyprus"},
        { "Turkey", "Bulgaria"},
        { "Turkey", "Greece"},
        { "Cyprus", "Lebanon"},
        
        { "Madagascar", "Mozambique" },
        { "Egypt", "Israel" },
        { "Burundi", "Tanzania" },
        { "Lesotho", "South Africa" },

        { "Japan", "Russia" },
        { "South Korea", "Japan" },
        { "China", "Taiwan" },
        { "India", "Sri Lanka" },
        { "Taiwan", "Philippines" },
        { "Thailand", "Malaysia"},
        { "Malaysia", "Indonesia"},
        { "Philippines", "Malaysia"},
        { "Philippines", "Indonesia"},
        { "Indonesia", "Australia"},
        { "Indonesia", "Papua New Guinea"},
        { "Indonesia", "East Timor"},
        { "Papua New Guinea", "Solomon Islands"},
        { "Papua New Guinea", "Papua New Guinea"},
        { "Papua New Guinea", "Australia"},
        { "Solomon Islands", "Vanuatu"},
        { "Vanuatu", "New Caledonia"},
        { "Vanuatu", "Fiji"},
        { "New Caledonia", "Fiji"},
        { "New Zealand", "New Caledonia"},
        { "New Zealand", "Fiji"},
        { "New Zealand", "Tonga"},
        { "Fiji", "Tonga"},
        { "Fiji", "Samoa"},
        { "Tonga", "Samoa"},
        { "Australia", "New Zealand"},
        { "Australia", "New Caledonia"},
        { "Australia", "East Timor"},
    };
}
