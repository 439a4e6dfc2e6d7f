/*
 * Serializable per-country record with two lists of other country names.
 */
using System.Collections.Generic;

[System.Serializable]
public class FlagMultiValues
{
    public string Country;
    public List<string> IncorrectCountries;
    public List<string> DisabledCountries;
}
