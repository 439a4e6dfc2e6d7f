/*
 * Draws a hovered, interactable button on top of its siblings and resets a child's colour and
 * scale on enable and disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AdjustButtonHierarchy : MonoBehaviour, IPointerEnterHandler
{
    void OnEnable()
    {
        // Index 0 is this object's own component, so index 1 is the first match below it in
        // depth-first order.
        GetComponentsInChildren<Image>(true)[1].color = Color.white;
        GetComponentsInChildren<Transform>(true)[1].localScale = Vector3.one;
    }
    void OnDisable()
    {
        GetComponentsInChildren<Image>(true)[1].color = Color.white;
        GetComponentsInChildren<Transform>(true)[1].localScale = Vector3.one;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable)
        {
            // Last sibling renders over the others in a UI layout.
            transform.SetAsLastSibling();
        }
    }
}
