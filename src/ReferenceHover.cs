/*
 * Turns off zoom and drag on GameLoop.Instance.map while the pointer is over this UI element. Both
 * are turned back on when the pointer leaves or the object is disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

    public class ReferenceHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public bool mouseIsOver = false;

        public void OnPointerEnter(PointerEventData eventData)
        {
            mouseIsOver = true;
            GameLoop.Instance.map.allowUserZoom = false;
            GameLoop.Instance.map.allowUserDrag = false;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            mouseIsOver = false;
            GameLoop.Instance.map.allowUserZoom = true;
            GameLoop.Instance.map.allowUserDrag = true;
        }

        private void OnDisable()
        {
            // Only this handler checks GameLoop.Instance for null; the enter and exit handlers
            // assume it exists.
            if (GameLoop.Instance != null)
            {
                GameLoop.Instance.map.allowUserZoom = true;
                GameLoop.Instance.map.allowUserDrag = true;
            }
        }
    }
