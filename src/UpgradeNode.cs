/*
 * Drives one clickable node of an upgrade tree. On enable it sets the tooltip text and icon for
 * its GameLoop.Upgrades value and lights RingGlow while the node is unacquired and its Button is
 * interactable. Clicking marks it acquired, turns off the Button component and parents a checkmark
 * under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeNode : MonoBehaviour
{
    public GameObject[] ConnectedNodes;
    public bool Acquired;
    public string Capital;
    public GameLoop.Upgrades Upgrade;
    string UpgradeName;
    Sprite UpgradeIcon;

    public GameObject RingGlow;

    // Start is called before the first frame update
    void Start()
    {
        // The listener is added once in Start; OnEnable can run many times, so registering there
        // would stack duplicate handlers.
        gameObject.GetComponent<Button>().onClick.AddListener(() => { ButtonClicked(); });
    }

    private void OnEnable()
    {

        // Refreshed on every enable so a changed Upgrade value shows its matching name and icon.
        GetUpgradeName(Upgrade);

        gameObject.GetComponent<TooltipHandler>().ThisMouseoverText = UpgradeName;
        gameObject.GetComponent<Image>().sprite = UpgradeIcon;

        // The glow marks a node that can still be taken; an acquired or locked node shows none.
        if (!Acquired && gameObject.GetComponent<Button>().interactable == true)
        {
            RingGlow.SetActive(true);
        }
        else
        {
            RingGlow.SetActive(false);
        }

    }

    void ButtonClicked()
    {
        Acquired = true;
        // Disabling the Button component stops further clicks but leaves interactable as it was,
        // so the glow check in OnEnable relies on Acquired to hide the glow.
        gameObject.GetComponent<Button>().enabled = false;
        // The checkmark is created as a child of this node, so it moves and hides along with it.
        Instantiate(GameLoop.Instance.Checkmark, transform);
    }

    void GetUpgradeName(GameLoop.Upgrades upgrade)
    {
        // Any Upgrades value without a case leaves UpgradeName and UpgradeIcon as they were, which
        // is null on a node's first enable.
        switch (upgrade)
        {
            case GameLoop.Upgrades.ARMY1:
                UpgradeName = "+1 Army";
                // Resources.Load reads from a Resources folder by path without extension and
                // returns null if no sprite is found there.
                UpgradeIcon = Resources.Load<Sprite>("Icons/ArmyIcon");
                break;
            case GameLoop.Upgrades.INTEL1:
                UpgradeName = "+1 Intel";
                UpgradeIcon = Resources.Load<Sprite>("Icons/IntelIcon");
                break;
            case GameLoop.Upgrades.INTEL2:
                UpgradeName = "+2 Intel";
                UpgradeIcon = Resources.Load<Sprite>("Icons/IntelIcon2");
                break;
            case GameLoop.Upgrades.ARMY2:
                UpgradeName = "+2 Armies";
                UpgradeIcon = Resources.Load<Sprite>("Icons/ArmyIcon2");
                break;
            case GameLoop.Upgrades.BOTH1:
                UpgradeName = "+1 Intel, +1 Army";
                UpgradeIcon = Resources.Load<Sprite>("Icons/BothIcon");
                break;
            case GameLoop.Upgrades.SUPERSLOT:
                UpgradeName = "+1 new mission";
                UpgradeIcon = Resources.Load<Sprite>("Icons/SuperSlotIcon");
                break;
            case GameLoop.Upgrades.SUPERWEP:
                UpgradeName = "+1 Superweapon";
                UpgradeIcon = Resources.Load<Sprite>("Icons/SuperWepIcon");
                break;
            case GameLoop.Upgrades.REVEALCONQUERED:
                UpgradeName = "Reveal conquered country names";
                UpgradeIcon = Resources.Load<Sprite>("Icons/RevealIcon");
                break;
            case GameLoop.Upgrades.DINORESIST:
                UpgradeName = "Increased number of dino-conquered countries before being overrun";
                UpgradeIcon = Resources.Load<Sprite>("Icons/DinoResIcon");
                break;
            case GameLoop.Upgrades.BLITZDURATION:
                UpgradeName = "Increased BlitzTelvetro duration";
                UpgradeIcon = Resources.Load<Sprite>("Icons/BlitzDurationIcon");
                break;
            case GameLoop.Upgrades.BLITZFREQ:
                UpgradeName = "Increased BlitzTelvetro frequency";
                UpgradeIcon = Resources.Load<Sprite>("Icons/BlitzFreqIcon");
                break;
            case GameLoop.Upgrades.MORETRIVIA:
                UpgradeName = "Increased chance of general trivia questions appearing";
                UpgradeIcon = Resources.Load<Sprite>("Icons/BeaconIcon");
                break;
            case GameLoop.Upgrades.MORECAPITALSFLAGS:
                UpgradeName = "Increased chance of capital and flag questions appearing";
                UpgradeIcon = Resources.Load<Sprite>("Icons/CapitalIcon");
                break;
            case GameLoop.Upgrades.CONQUERRANDOM:
                UpgradeName = "Instantly conquer a random country";
                UpgradeIcon = Resources.Load<Sprite>("Icons/InstantConqIcon");
                break;
            case GameLoop.Upgrades.GLOBALHINTS:
                UpgradeName = "Reveal First Letter of Every Country";
                UpgradeIcon = Resources.Load<Sprite>("Icons/GlobalHintIcon");
                break;
        }
    }

}
