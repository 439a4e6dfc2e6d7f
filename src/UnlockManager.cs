/*
 * Gates game-mode toggles behind achievements. Each time the object is enabled, every toggle is
 * made interactable only if its linked achievement is unlocked, and its tooltip shows either the
 * mode's description or which achievement to complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockManager : MonoBehaviour
{
    public Toggle CaptialsModeButton;
    public Toggle FlagsModeButton;
    public Toggle UpsideDownButton;
    public Toggle BlitzGameButton;
    public Toggle HardcoreGameButton;

    /// <summary>
    /// Scratch reference reused by each UpdateToggle call; it holds only the last item looked up.
    /// </summary>
    AchievementItemController item;

    void OnEnable()
    {
        UpdateToggle(CaptialsModeButton, AchievementID.ACH_CAPITALS1, "Conquer capitals instead of countries");
        UpdateToggle(FlagsModeButton, AchievementID.ACH_FLAGS1, "Identify flags instead of country names");
        UpdateToggle(UpsideDownButton, AchievementID.ACH_DOWNUNDER1, "Turn the world the correct way up");
        UpdateToggle(BlitzGameButton, AchievementID.ACH_BLITZ1, "Attempt to conquer the world in one long BlitzTelvetro");
        UpdateToggle(HardcoreGameButton, AchievementID.ACH_WIN1, "Only the strongest will survive");
    }

    void UpdateToggle(Toggle toggle, AchievementID achieve, string unlockedHover)
    {
        // The enum's integer value indexes achievementItems, so that list must stay in
        // AchievementID order.
        item = AchievementManager.Instance.achievementItems[(int)achieve];
        toggle.interactable = item.unlocked;

        if (item.unlocked)
        {
            toggle.GetComponent<TooltipHandler>().ThisMouseoverText = unlockedHover;
        }
        else
        {
            toggle.GetComponent<TooltipHandler>().ThisMouseoverText = "Complete the achievement \"" + item.achievement.Name + "\" to unlock. \n (" + item.achievement.Description + ") \n";
        }
    }
}
