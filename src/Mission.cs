/*
 * Serializable mission definition. Its constructor sets empty strings, a zero reward and an empty
 * country list, so no field starts null.
 */
using System.Collections.Generic;

[System.Serializable]
public class Mission
{
    public string Title;
    public string Reward;
    public int RewardNumber;
    public string IconFilepath;
    public List<string> CountryList;

    public Mission()
    {
        Title = string.Empty;
        Reward = string.Empty;
        RewardNumber = 0;
        IconFilepath = string.Empty;
        CountryList = new List<string>();
    }
}
