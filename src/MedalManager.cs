/*
 * Keeps the twelve medal widgets, each with a main image and a cabinet image, in step with the
 * medal records in Manager.PlayerProgress.MedalProgress. Start builds the Medals list from the
 * serialized fields and refreshes once progress is loaded. AddMedal records a win for an ID and
 * continent, keeps the medal's sprite for the score screen and refreshes. RefreshMedals paints
 * every medal black, rebuilds its count and tooltip through GenerateMedalTextAndHover, then lights
 * the medals that are earned or outranked. Start must run before RefreshMedals or AddMedal, since
 * both use Medals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MedalManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so other scripts can reach the manager; a later instance replaces an
        /// earlier one.
        /// </summary>
        public static MedalManager Instance;
        /// <summary>
        /// Keyed by medal ID. AddMedal fills it and ClearScoreScreenMedals empties it.
        /// Dictionary.Add throws ArgumentException when the ID is already present, so it must be
        /// cleared before the same medal is added again.
        /// </summary>
        public Dictionary<string, Sprite> NewMedalImages = new Dictionary<string, Sprite>();
        [SerializeField]
        private Medal CountryMedal1;
        [SerializeField]
        private Medal CountryMedal2;
        [SerializeField]
        private Medal CountryMedal3;
        [SerializeField]
        private Medal CapitalMedal1;
        [SerializeField]
        private Medal CapitalMedal2;
        [SerializeField]
        private Medal CapitalMedal3;
        [SerializeField]
        private Medal FlagMedal1;
        [SerializeField]
        private Medal FlagMedal2;
        [SerializeField]
        private Medal FlagMedal3;
        [SerializeField]
        private Medal DownUnderMedal;
        [SerializeField]
        private Medal BlitzMedal;
        [SerializeField]
        private Medal HardcoreMedal;
        /// <summary>
        /// Built in Start and null before then.
        /// </summary>
        private List<Medal> Medals;
        private void Awake()
        {
            Instance = this;
        }
        void Start()
        {
            Medals = new List<Medal>()
            {
                CountryMedal1,
                CountryMedal2,
                CountryMedal3,
                CapitalMedal1,
                CapitalMedal2,
                CapitalMedal3,
                FlagMedal1,
                FlagMedal2,
                FlagMedal3,
                DownUnderMedal,
                BlitzMedal,
                HardcoreMedal
            };

            // RefreshMedals reads PlayerProgress without a null check, so the first refresh waits
            // until progress exists.
            if (Manager.PlayerProgress != null)
            {
            RefreshMedals();
            }
        }

        /// <summary>
        /// With inCabinet false, only records for Manager.Player.Continent count. With it true, a
        /// record on any continent lights the medal.
        /// </summary>
        public void RefreshMedals(bool inCabinet = false)
        {
            var MedalProg = Manager.PlayerProgress.MedalProgress;

            // The new list is stored back into the progress object, so later AddMedal calls and
            // saves see it.
            if (MedalProg == null)
            {
                MedalProg = Manager.PlayerProgress.MedalProgress = new List<MedalData>();
            }

            foreach (var medal in Medals)
            {
                // Every medal starts black with its cabinet count hidden. One that matches none of
                // the branches below stays black, which marks it unearned.
                medal.gameObj.GetComponent<Image>().color = Color.black;
                medal.gameObjCabinet.GetComponent<Image>().color = Color.black;
                medal.gameObjCabinet.GetComponentInChildren<TMPro.TextMeshProUGUI>().enabled = false;
                // This reads Manager.PlayerProgress.MedalProgress directly. The null check above
                // ensures that list exists.
                GenerateMedalTextAndHover(medal, inCabinet);
                // In cabinet view, a record of this ID on any continent is enough to light it.
                if (inCabinet && MedalListContainsID(MedalProg, medal.ID))
                {
                    medal.gameObj.GetComponent<Image>().color = Color.white;
                    medal.gameObjCabinet.GetComponent<Image>().color = Color.white;
                }
                else if (HasHigherMedal(medal.ID, MedalProg, inCabinet))
                {
                    // A lower tier outranked by a higher one is lit, but its tooltip is turned off
                    // and its count is blanked. For example, holding MED_COUNTRY3 on the current
                    // continent lights MED_COUNTRY1 and MED_COUNTRY2 with no number.
                    medal.gameObj.GetComponent<Image>().color = Color.white;
                    medal.gameObjCabinet.GetComponent<Image>().color = Color.white;
                    medal.gameObj.GetComponentInChildren<TooltipHandler>().enabled = false;
                    medal.gameObjCabinet.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = string.Empty;
                }
                else if (MedalListContainsID(MedalProg, medal.ID, Manager.Player.Continent))
                {
                    // The medal itself is earned on the current continent.
                    medal.gameObj.GetComponent<Image>().color = Color.white;
                    medal.gameObjCabinet.GetComponent<Image>().color = Color.white;
                }
            }
        }

        /// <summary>
        /// Adds up Count over all records of this ID across continents and builds one line per
        /// record. For example, records (Europe, 2) and (Africa, 1) give count 3 and text "Europe:
        /// 2\nAfrica: 1\n". It then enables exactly one of the two tooltip handlers.
        /// </summary>
        private void GenerateMedalTextAndHover(Medal medal, bool inCabinet = false)
        {
            int count = 0;
            string contextText = string.Empty;
            // Each handler is looked up under a different object, one on the main widget and one
            // on the cabinet widget.
            var parentTooltipHandler = medal.gameObj.GetComponentInChildren<TooltipHandler>();
            var parentTooltipHandlerCabinet = medal.gameObjCabinet.GetComponentInChildren<TooltipHandler>();
            foreach (var data in Manager.PlayerProgress.MedalProgress)
                {
                    if (data.ID == medal.ID)
                    {
                        count += data.Count;
                        contextText += data.Continent + ": " + data.Count.ToString() + "\n";
                    }
                }
            
                if (count > 0)
                {
                    // The cabinet tooltip with the per-continent breakdown and total is used when
                    // the medal is held on the current continent, or in cabinet view.
                    if (MedalListContainsID(Manager.PlayerProgress.MedalProgress, medal.ID, Manager.Player.Continent) || inCabinet)
                    {
                        parentTooltipHandlerCabinet.enabled = true;
                        parentTooltipHandler.enabled = false;
                        parentTooltipHandlerCabinet.ThisMouseoverText = contextText;

                        medal.gameObjCabinet.GetComponentInChildren<TMPro.TextMeshProUGUI>().enabled = true;
                        medal.gameObjCabinet.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = count.ToString();
                    }
                    else
                    {
                        // When the medal is earned only on other continents and this is not
                        // cabinet view, the requirement text is shown as if it were unearned.
                        parentTooltipHandler.enabled = true;
                        parentTooltipHandlerCabinet.enabled = false;

                        // Tier 2 uses the silver threshold and tier 3 the gold one, each with a
                        // separate value for continent games. Any other tier only asks for a win.
                        if (medal.Tier == 2)
                        {
                            if (Manager.Player.IsContinentGame)
                            {
                                parentTooltipHandler.ThisMouseoverText = "Requires: " + Manager.Instance.SilverMedalScoreContinent.ToString() + " score";
                            }
                            else
                            {
                                parentTooltipHandler.ThisMouseoverText = "Requires: " + Manager.Instance.SilverMedalScore.ToString() + " score";
                            }
                        }
                        else if (medal.Tier == 3)
                        {
                            if (Manager.Player.IsContinentGame)
                            {
                                parentTooltipHandler.ThisMouseoverText = "Requires: " + Manager.Instance.GoldMedalScoreContinent.ToString() + " score";
                            }
                            else
                            {
                                parentTooltipHandler.ThisMouseoverText = "Requires: " + Manager.Instance.GoldMedalScore.ToString() + " score";
                            }
                        }
                        else
                        {
                            parentTooltipHandler.ThisMouseoverText = "Requires: Win a game of this type";
                        }
                    }
                }
                else
                {
                    // When nothing is earned, the requirement text is chosen by the same tier
                    // rules as in the branch above.
                    parentTooltipHandler.enabled = true;
                    parentTooltipHandlerCabinet.enabled = false;
                    
                    if (medal.Tier == 2)
                    {
                        if (Manager.Player.IsContinentGame)
                        {
                            parentTooltipHandler.ThisMouseoverText = "Requires: " + Manager.Instance.SilverMedalScoreContinent.ToString() + " score";
                        }
                        else
                        {
                            parentTooltipHandler.ThisMouseoverText = "Requires: " + Manager.Instance.SilverMedalScore.ToString() + " score";
                        }
                    }
                    else if (medal.Tier == 3)
                    {
                        if (Manager.Player.IsContinentGame)
                        {
                            parentTooltipHandler.ThisMouseoverText = "Requires: " + Manager.Instance.GoldMedalScoreContinent.ToString() + " score";
                        }
                        else
                        {
                            parentTooltipHandler.ThisMouseoverText = "Requires: " + Manager.Instance.GoldMedalScore.ToString() + " score";
                        }
                    }
                    else
                    {
                        parentTooltipHandler.ThisMouseoverText = "Requires: Win a game of this type";
                    }
                }
            }

        /// <summary>
        /// Matches on ID alone, whatever the continent.
        /// </summary>
        private bool MedalListContainsID(List<MedalData> medalData, string id)
        {
            foreach (var medal in medalData)
            {
                if (medal.ID == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both the ID and the continent must match the same record.
        /// </summary>
        private bool MedalListContainsID(List<MedalData> medalData, string id, string continent)
        {
            foreach (var medal in medalData)
            {
                if (medal.ID == id && medal.Continent == continent)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tier 1 counts as outranked by tier 2 or 3 of the same track, and tier 2 by tier 3.
        /// Tier-3 IDs and any other ID fall to default and return false. Outside cabinet view, only
        /// records on the current continent count.
        /// </summary>
        private bool HasHigherMedal(string ID, List<MedalData> MedalProg, bool inCabinet = false)
        {
            if (!inCabinet)
            {
                switch (ID)
                {
                    case "MED_COUNTRY1":
                        if (MedalListContainsID(MedalProg, "MED_COUNTRY2", Manager.Player.Continent)
                            || MedalListContainsID(MedalProg, "MED_COUNTRY3", Manager.Player.Continent))
                        {
                            return true;
                        }
                        break;
                    case "MED_COUNTRY2":
                        if (MedalListContainsID(MedalProg, "MED_COUNTRY3", Manager.Player.Continent))
                        {
                            return true;
                        }
                        break;
                    case "MED_CAPITAL1":
                        if (MedalListContainsID(MedalProg, "MED_CAPITAL2", Manager.Player.Continent)
                            || MedalListContainsID(MedalProg, "MED_CAPITAL3", Manager.Player.Continent))
                        {
                            return true;
                        }
                        break;
                    case "MED_CAPITAL2":
                        if (MedalListContainsID(MedalProg, "MED_CAPITAL3", Manager.Player.Continent))
                        {
                            return true;
                        }
                        break;
                    case "MED_FLAG1":
                        if (MedalListContainsID(MedalProg, "MED_FLAG2", Manager.Player.Continent)
                            || MedalListContainsID(MedalProg, "MED_FLAG3", Manager.Player.Continent))
                        {
                            return true;
                        }
                        break;
                    case "MED_FLAG2":
                        if (MedalListContainsID(MedalProg, "MED_FLAG3", Manager.Player.Continent))
                        {
                            return true;
                        }
                        break;
                    default:
                        break;
                }

                return false;
            }

            // Cabinet view ignores the continent, so a higher tier won anywhere outranks this one.
            switch (ID)
            {
                case "MED_COUNTRY1":
                    if (MedalListContainsID(MedalProg, "MED_COUNTRY2")
                        || MedalListContainsID(MedalProg, "MED_COUNTRY3"))
                    {
                        return true;
                    }
                    break;
                case "MED_COUNTRY2":
                    if (MedalListContainsID(MedalProg, "MED_COUNTRY3"))
                    {
                        return true;
                    }
                    break;
                case "MED_CAPITAL1":
                    if (MedalListContainsID(MedalProg, "MED_CAPITAL2")
                        || MedalListContainsID(MedalProg, "MED_CAPITAL3"))
                    {
                        return true;
                    }
                    break;
                case "MED_CAPITAL2":
                    if (MedalListContainsID(MedalProg, "MED_CAPITAL3"))
                    {
                        return true;
                    }
                    break;
                case "MED_FLAG1":
                    if (MedalListContainsID(MedalProg, "MED_FLAG2")
                        || MedalListContainsID(MedalProg, "MED_FLAG3"))
                    {
                        return true;
                    }
                    break;
                case "MED_FLAG2":
                    if (MedalListContainsID(MedalProg, "MED_FLAG3"))
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        public void AddMedal(string ID, string Continent)
        {
            // MedalProgress must be non-null here; unlike RefreshMedals, this method does not
            // create it.
            List<MedalData> MedalProg = Manager.PlayerProgress.MedalProgress;
            // FindIndex returns -1 for an ID that is not in Medals, and the indexer then throws
            // ArgumentOutOfRangeException.
            var medal = Medals[Medals.FindIndex(a => a.ID == ID)];
            bool IDContinentNecessary = true;

            // An existing record for the same ID and continent has its Count raised by one;
            // otherwise a new record with Count 1 is added. For example, a second Europe win of
            // MED_FLAG1 leaves one record with Count 2.
            foreach (var medalData in MedalProg)
            {
                if (medalData.ID == ID && medalData.Continent == Continent)
                {
                    ++medalData.Count;
                    IDContinentNecessary = false;
                    break;
                }
            }

            if (IDContinentNecessary)
            {
                MedalProg.Add(new MedalData(ID, Continent, 1));
            }

            // Takes the sprite from the main image for the score screen. This throws if the ID was
            // already added since the last ClearScoreScreenMedals.
            NewMedalImages.Add(ID, medal.gameObj.GetComponent<Image>().sprite);

            // Refreshes in non-cabinet mode, so only the current continent's records light medals.
            RefreshMedals();
        }

        public void ClearScoreScreenMedals()
        {
            NewMedalImages.Clear();
        }
    }
