using UnityEngine;
using UnityEngine.UI;

public class ResetToggleGroup : MonoBehaviour
{
    // This script resets the toggle group component, so that there is always a first option selected by default
    public Toggle FirstToggle;
    [SerializeField]
    private ToggleGroup OtherToggles;
    [SerializeField]
    private Toggle UpsideDown;
    [SerializeField]
    private Toggle BlitzGame;
    [SerializeField]
    private Toggle Hardcore;
    [SerializeField]
    private Toggle NoDino;

    public void ResetToggles()
    {
        // The group is cleared first so the first toggle ends up as the only one on. The modifier
        // toggles sit outside the group and are cleared one by one.
        OtherToggles.SetAllTogglesOff();
        UpsideDown.isOn = false;
        BlitzGame.isOn = false;
        Hardcore.isOn = false;
        NoDino.isOn = false;

        if (!FirstToggle.isOn)
        {
            FirstToggle.isOn = true;
        }
    }
}
