/*
 * Shows the glow and a full image on an interactable button. While the button is not interactable
 * the glow is off, and a blitz button fills with conquest progress; an upgrade button keeps its
 * last fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonProgressManager : MonoBehaviour
{
    public enum ButtonTypes {
        UpgradeButton,
        BlitzButton
    }
    public GameLoop GameLoop;
    public Button Button;
    public Image ButtonImage;
    public GameObject Glow;
    public ButtonTypes SelectedButtonType;

    void Update()
    {
        if (!Button.interactable)
        {
            Glow.SetActive(false);

            if(SelectedButtonType == ButtonTypes.BlitzButton)
            {
                // The float cast avoids integer division: 5 required with a countdown of 2 gives
                // (5 - 2) / 5 = 0.6 filled.
                ButtonImage.fillAmount = ((float)GameLoop.Instance.Player.ConquestsRequiredForCraig - GameLoop.Instance.Player.CraigCountdown) / GameLoop.Instance.Player.ConquestsRequiredForCraig;
            }
        }
        else
        {
            Glow.SetActive(true);
            ButtonImage.fillAmount = 1;
        }
    }
}
