/*
 * Builds and resolves a two-choice upgrade offer. GenerateUpgrade picks a tier from the player's
 * progress and a random roll, draws two distinct picks through GetRandomUpgrade and fills both
 * panels. ToggleUpgrade records the highlighted option, and ConfirmUpgrade hands that upgrade to
 * GameLoop and clears the pair so the next chest rolls fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UpgradeManager : MonoBehaviour
{
    [SerializeField] private GameObject Option1;
    [SerializeField] private GameObject Option2;
    [SerializeField] private TextMeshProUGUI O1Title;
    [SerializeField] private TextMeshProUGUI O1Description;
    [SerializeField] private Image O1Icon;
    [SerializeField] private TextMeshProUGUI O2Title;
    [SerializeField] private TextMeshProUGUI O2Description;
    [SerializeField] private Image O2Icon;
    [SerializeField] private UpgradeDatabase upgradeData;
    Upgrade upgrade1, upgrade2;
    /// <summary>
    /// false selects option 1 and true selects option 2; confirming does not reset it, so the last
    /// choice carries over.
    /// </summary>
    bool ToggledUpgrade;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OpenWarChest()
    {
        // Reopening a chest before confirming shows the same pair instead of rerolling.
        if (upgrade1 == null)
        {
            GenerateUpgrade();
        }
    }

    private void GenerateUpgrade()
    {
        Player player = GameLoop.Instance.Player;

        // Tier 1 offers run until about a third of the bonus upgrades are used, truncated: 12
        // bonus upgrades gives (int)3.9996 = 3.
        int Tier2RewardCount = (int)(player.BonusUpgrades * 0.3333f);
        int totalUpgradesRewarded = GetDictionaryValuesTotal(player.UpgradesAcquired);
        bool Tier3Upgrade = false;

        float rand = Random.value;
        if (rand > 0.95f)
        {
            Tier3Upgrade = true;
        }
        // && binds tighter than ||, so tier 3 is forced three picks before the end outside
        // continent games, and at the last pick in any game; with 12 bonus upgrades that is at
        // totals 9 and 11.
        if (totalUpgradesRewarded == player.BonusUpgrades - 3 && !player.IsContinentGame || totalUpgradesRewarded == player.BonusUpgrades - 1)
        {
            Tier3Upgrade = true;
        }


        // The first chest always offers the first two tier 1 entries, whatever the roll.
        if (totalUpgradesRewarded < 1)//First Upgrade
        {
            AudioManager.instance.Play("ChestOpen1");
            upgrade1 = upgradeData.UpgradesT1[0];
            upgrade2 = upgradeData.UpgradesT1[1];
        }
        else if (totalUpgradesRewarded < Tier2RewardCount && !Tier3Upgrade) // Tier 1 Upgrade
        {
            AudioManager.instance.Play("ChestOpen1");
            upgrade1 = GetRandomUpgrade(upgradeData.UpgradesT1, player);
            upgrade2 = GetRandomUpgrade(upgradeData.UpgradesT1, player, upgrade1);
        }
        else if (totalUpgradesRewarded > Tier2RewardCount && Tier3Upgrade != false) // Tier 3 Upgrade
        {
            AudioManager.instance.Play("ChestOpen3");
            upgrade1 = GetRandomUpgrade(upgradeData.UpgradesT3, player);
            upgrade2 = GetRandomUpgrade(upgradeData.UpgradesT3, player, upgrade1);
        }
        else // Tier 2 Upgrade
        {
            AudioManager.instance.Play("ChestOpen2");
            upgrade1 = GetRandomUpgrade(upgradeData.UpgradesT2, player);
            upgrade2 = GetRandomUpgrade(upgradeData.UpgradesT2, player, upgrade1);
        }

        O1Title.text = upgrade1.Name;
        O1Description.text = upgrade1.Description;
        O1Icon.sprite = upgrade1.Icon;
        O2Title.text = upgrade2.Name;
        O2Description.text = upgrade2.Description;
        O2Icon.sprite = upgrade2.Icon;
    }

    private Upgrade GetRandomUpgrade(List<Upgrade> Uplist, Player player, Upgrade excludedUpgrade = null)
    {
        Upgrade newUpgrade = Uplist[Random.Range(0, Uplist.Count)];
        int iterationCount = 0;

        // Rerolls while the pick is at its Limit, needs a world game, needs a flag or letter mode
        // the player isn't in, or is the same object as the first option.
        while (
            (player.UpgradesAcquired.ContainsKey(newUpgrade.ID) && player.UpgradesAcquired[newUpgrade.ID] >= newUpgrade.Limit) ||
            (newUpgrade.WorldOnly && player.IsContinentGame) ||
            (newUpgrade.FlagsOnly && !player.FlagMode) ||
            (newUpgrade.LettersOnly && player.FlagMode) ||
            (newUpgrade == excludedUpgrade)
            )
        {
            newUpgrade = Uplist[Random.Range(0, Uplist.Count)];
            iterationCount++;
            // After 50 rerolls the loop stops and returns the last pick as it stands, so a pool
            // with no eligible entry still yields an upgrade.
            if (iterationCount >= 50)
            {
                Debug.Log("Break!");
                break;
            }
        }


        return newUpgrade;
    }

    private int GetDictionaryValuesTotal(Dictionary<string,int> dict)
    {
        int count = 0;

        foreach(KeyValuePair<string, int> pair in dict)
        {
            count += pair.Value;
        }

        return count;
    }

    public void ToggleUpgrade(bool toggle)
    {
        ToggledUpgrade = toggle;
        AudioManager.instance.Play("ClickVintage");
        if (!ToggledUpgrade)
        {
            Option2.GetComponent<CanvasGroup>().alpha = 0.7f;
            Option1.GetComponent<CanvasGroup>().alpha = 1f;
        }
        else
        {
            Option1.GetComponent<CanvasGroup>().alpha = 0.7f;
            Option2.GetComponent<CanvasGroup>().alpha = 1f;
        }

    }

    public void ConfirmUpgrade()
    {
        if (ToggledUpgrade)
        {
            GameLoop.Instance.ProcessUpgrade(upgrade2);
        }
        else
        {
            GameLoop.Instance.ProcessUpgrade(upgrade1);
        }

        upgrade1 = null;
        upgrade2 = null;
    }
}
