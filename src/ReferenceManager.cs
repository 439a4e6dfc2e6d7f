/*
 * Builds a reference list with one Text item per discovered country, placed under one of five
 * continent panels. Items are kept alphabetical by country name or, in capital mode, by capital
 * name. Each is white if conquered and gray otherwise. AddReferenceCountry records a discovery in
 * Manager.PlayerProgress and refreshes. InitView destroys every item, sorts the stored list and
 * rebuilds. RefreshView creates only the missing items and recolors all of them.
 * ReferenceCountries is the shared state, and each item's object name is its country name, which
 * the sorting reads back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class ReferenceManager : MonoBehaviour
    {
        public static ReferenceManager Instance;

        public GameObject AfricaPanel;
        public GameObject AsiaPanel;
        public GameObject EuropePanel;
        public GameObject AmericasPanel;
        public GameObject WestAsiaPanel;

        public GameObject referenceItemPrefab;
        public RectTransform contentPanel;

        /// <summary>
        /// Keyed by country name even in capital mode; each value is the item's GameObject.
        /// </summary>
        private Dictionary<string, GameObject> ReferenceCountries;

        private void Awake()
        {
            Instance = this;
            ReferenceCountries = new Dictionary<string, GameObject>();
        }

        public void RefreshView()
        {
            // Kept across loop iterations. A country with an unknown continent only logs, then
            // goes under the panel picked for the previous country, or Africa for the first.
            GameObject parentObject = AfricaPanel;

            List<string> discoveredCountries = new List<string>();

            // This takes the Progress list itself, so the loop walks the stored discovery list.
            if (GameLoop.Instance.Player.CapitalMode)
            {
                discoveredCountries = Manager.PlayerProgress.DiscoveredCapitalCountries;
            }
            else
            {
                discoveredCountries = Manager.PlayerProgress.DiscoveredCountries;
            }

            foreach (var country in discoveredCountries)
            {
                // Items are created only for countries not yet shown; existing ones are just
                // recolored below.
                if (!ReferenceCountries.ContainsKey(country))
                {
                    var countryObj = GameLoop.Instance.map.GetCountry(country);

                    // A country the map can't find gets no item.
                    if (countryObj == null)
                    {
                        continue;
                    }

                    switch (countryObj.continent)
                    {
                        case "Africa":
                            parentObject = AfricaPanel;
                            break;
                        
                        case "Asia-Pacific":
                            parentObject = AsiaPanel;
                            break;
                        
                        case "Europe":
                            parentObject = EuropePanel;
                            break;
                        
                        case "The Americas":
                            parentObject = AmericasPanel;
                            break;
                        
                        case "West-Central Asia":
                            parentObject = WestAsiaPanel;
                            break;
                        
                        default:
                            Debug.Log("Incorrect continent loaded from reference country!");
                            break;
                    }

                    // The new item is added as the panel's last child and then moved left into
                    // place.
                    var newItem = Instantiate(referenceItemPrefab, parentObject.transform);
                    ReferenceCountries.Add(country, newItem);

                    // Insert the country alphabetically
                    if (GameLoop.Instance.Player.CapitalMode)
                    {
                        // Each pass compares the new item's left neighbour by name, mapped to its
                        // capital here, and moves the item one step left if the neighbour sorts
                        // after it. For children [header, A, C, new B], the first pass moves B
                        // past C and the second stops at A. The loop runs once per child, and an
                        // item never moves below index 1.
                        foreach (Transform childTransform in parentObject.transform)
                        {
                            int index = newItem.transform.GetSiblingIndex();
                            // The index is greater than 1 to take into account where the continent image and text go (at 1)
                            if (index > 1 && parentObject.transform.childCount > 1)
                            {
                                if (GameLoop.Instance.GetCapitalFromCountryName(parentObject.transform.GetChild(index - 1).name).CompareTo(GameLoop.Instance.GetCapitalFromCountryName(country)) > 0)
                                {
                                    // Move it backwards one position
                                    newItem.transform.SetSiblingIndex(--index);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same insertion step as above, comparing country names directly with
                        // string.CompareTo.
                        foreach (Transform childTransform in parentObject.transform)
                        {
                            int index = newItem.transform.GetSiblingIndex();
                            // The index is greater than 1 to take into account where the continent image and text go (at 1)
                            if (index > 1 && parentObject.transform.childCount > 1)
                            {
                                if (parentObject.transform.GetChild(index - 1).name.CompareTo(country) > 0)
                                {
                                    // Move it backwards one position
                                    newItem.transform.SetSiblingIndex(--index);
                                }
                            }
                        }
                    }

                    if (GameLoop.Instance.Player.CapitalMode)
                    {
                        // In capital mode the label shows the capital, though the item is still
                        // keyed and named by country.
                        ReferenceCountries[country].GetComponent<Text>().text = GameLoop.Instance.GetCapitalFromCountryName(country);
                    }
                    else
                    {
                        ReferenceCountries[country].GetComponent<Text>().text = country;
                    }

                    // The name is set after sorting; later insertions compare against it.
                    newItem.name = country;
                }

                Text text = ReferenceCountries[country].GetComponent<Text>();

                // Color is recomputed for every discovered country on each refresh, so new
                // conquests show without rebuilding.
                if (GameLoop.Instance.Player.ConqueredCountries.Contains(country))
                {
                    text.color = Color.white;
                }
                else
                {
                    text.color = Color.gray;
                }
            }
        }

        public void AddReferenceCountry(string country)
        {
            // A null list from loaded progress is created, and a country already discovered is not
            // added again.
            if (GameLoop.Instance.Player.CapitalMode)
            {
                if (Manager.PlayerProgress.DiscoveredCapitalCountries == null)
                {
                    Manager.PlayerProgress.DiscoveredCapitalCountries = new List<string>();
                }

                if (!Manager.PlayerProgress.DiscoveredCapitalCountries.Contains(country))
                {
                    Manager.PlayerProgress.DiscoveredCapitalCountries.Add(country);
                }
            }
            else
            {
                if (Manager.PlayerProgress.DiscoveredCountries == null)
                {
                    Manager.PlayerProgress.DiscoveredCountries = new List<string>();
                }

                if (!Manager.PlayerProgress.DiscoveredCountries.Contains(country))
                {
                    Manager.PlayerProgress.DiscoveredCountries.Add(country);
                }
            }

            RefreshView();
        }

        /// <summary>
        /// Destroys all items and rebuilds them in sorted order. A null list in loaded progress is
        /// created here, as in AddReferenceCountry. In capital mode the stored list is
        /// reordered by capital name and mapped back to country names, so each capital must map
        /// back to a single country.
        /// </summary>
        public void InitView()
        {
            // Every item is destroyed and the map cleared, so RefreshView creates them all again
            // in sorted order.
            foreach (var refCountry in ReferenceCountries)
            {
                Destroy(refCountry.Value);
            }

            ReferenceCountries.Clear();

            if (GameLoop.Instance.Player.CapitalMode)
            {
                if (Manager.PlayerProgress.DiscoveredCapitalCountries == null)
                {
                    Manager.PlayerProgress.DiscoveredCapitalCountries = new List<string>();
                }

                List<string> alphabeticalCapitals = new List<string>();

                foreach (var country in Manager.PlayerProgress.DiscoveredCapitalCountries)
                {
                    alphabeticalCapitals.Add(GameLoop.Instance.GetCapitalFromCountryName(country));
                }

                // For example, capitals "Tokyo" and "Paris" sort to "Paris", "Tokyo", so the
                // stored list becomes France, Japan.
                alphabeticalCapitals.Sort();

                Manager.PlayerProgress.DiscoveredCapitalCountries.Clear();

                foreach (var capital in alphabeticalCapitals)
                {
                    Manager.PlayerProgress.DiscoveredCapitalCountries.Add(GameLoop.Instance.GetCountryFromCapitalName(capital));
                }
            }
            else
            {
                if (Manager.PlayerProgress.DiscoveredCountries == null)
                {
                    Manager.PlayerProgress.DiscoveredCountries = new List<string>();
                }

                // With the list already sorted, RefreshView meets countries in order.
                Manager.PlayerProgress.DiscoveredCountries.Sort();
            }

            RefreshView();
            // "world" matches no continent case, so the whole content panel is rebuilt.
            RefreshLayout("world");
        }

        /// <summary>
        /// Flips the active state of every child after index 0, so one call hides the list and the
        /// next shows it. It then rotates the second Image returned by GetComponentsInChildren by
        /// 180 degrees around z.
        /// </summary>
        public void HideContinentList(Transform continent)
        {
            foreach (Transform child in continent)
            {
                // Inclusively between 1 and (whatever) child is our area of interest for countries
                if (child.GetSiblingIndex() > 0)
                {
                    child.gameObject.SetActive(!child.gameObject.activeSelf);
                }
            }
            continent.GetComponentsInChildren<Image>()[1].transform.Rotate(0, 0, 180);

            // The layout is rebuilt at once so the panel's size changes in the same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(continent.GetComponent<RectTransform>());
        }

        /// <summary>
        /// Uses the same continent strings as RefreshView; any other string rebuilds contentPanel
        /// instead.
        /// </summary>
        public void RefreshLayout(string Continent)
        {
            switch (Continent)
            {
                case "Africa":
                    LayoutRebuilder.ForceRebuildLayoutImmediate(AfricaPanel.GetComponent<RectTransform>());
                    break;
                case "Asia-Pacific":
                    LayoutRebuilder.ForceRebuildLayoutImmediate(AsiaPanel.GetComponent<RectTransform>());
                    break;
                case "Europe":
                    LayoutRebuilder.ForceRebuildLayoutImmediate(EuropePanel.GetComponent<RectTransform>());
                    break;
                case "The Americas":
                    LayoutRebuilder.ForceRebuildLayoutImmediate(AmericasPanel.GetComponent<RectTransform>());
                    break;
                case "West-Central Asia":
                    LayoutRebuilder.ForceRebuildLayoutImmediate(WestAsiaPanel.GetComponent<RectTransform>());
                    break;
                default:
                    LayoutRebuilder.ForceRebuildLayoutImmediate(contentPanel);
                    break;
            }
        }
    }
