/*
 * Tracks whether the pointer is over this UI element, with enter and exit flags that last only
 * until the next Update.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CheckIfMouseoverUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool mouseIsOver = false;
    public bool mouseExitedLastFrame = false;
    public bool mouseEnteredLastFrame = false;

    void Update()
    {
        // Pointer events set these flags and this Update clears them, so whether another script
        // sees them depends on its order relative to this one.
        mouseExitedLastFrame = false;
        mouseEnteredLastFrame = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseIsOver = true;
        mouseEnteredLastFrame = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseIsOver = false;
        mouseExitedLastFrame = true;
    }
}
