/*
 * Each time this object is enabled, makes WholeWorldButton clickable only if the ACH_WIN0
 * achievement is unlocked; otherwise it turns on the button's TooltipHandler with an unlock hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockContinent : MonoBehaviour {

  public Button WholeWorldButton;

  AchievementItemController item;

  void OnEnable() {
    UpdateWorldButton(WholeWorldButton, AchievementID.ACH_WIN0);
  }

  void UpdateWorldButton(Button button, AchievementID achieve) {
    // The enum value is used directly as the list index, so AchievementID values must match
    // positions in achievementItems.
    item = AchievementManager.Instance.achievementItems[(int)achieve];
    button.interactable = item.unlocked;
    if(item.unlocked) {
      button.GetComponent<TooltipHandler>().enabled = false;
    } else {
      button.GetComponent<TooltipHandler>().enabled = true;
      button.GetComponent<TooltipHandler>().ThisMouseoverText = "Complete any other gamemode to unlock.";
    }
  }
}
