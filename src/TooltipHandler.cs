/*
 * Shows one shared tooltip box while the pointer is over this UI element. Entering writes this
 * element's text into the box and sizes it, Update keeps the box beside the cursor, and leaving,
 * clicking or disabling hides it. Start takes the box and text from Manager.Instance, so every
 * handler drives the same box.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class TooltipHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {

  bool mouseIsOver;

  public string ThisMouseoverText;
  GameObject MouseoverBox;
  TextMeshProUGUI MouseoverTextDisplay;

  Canvas canvas;

  Vector3 TooltipOffsetRight = Vector3.right*14;
  Vector3 TooltipOffsetLeft = Vector3.left*14;

  void Start () {
    canvas = GetComponentInParent<Canvas>();
    MouseoverBox = Manager.Instance.MouseoverBox;
    MouseoverTextDisplay = Manager.Instance.MouseoverText.GetComponent<TextMeshProUGUI>();
  }

  void Update () {
    
    // Box width is in canvas units, so it is multiplied by scaleFactor before comparing with
    // screen pixels. For example, cursor x 1800, width 200 and scale 1 on a 1920-wide screen give
    // 2000 > 1920, so the box moves 14 units left of the cursor and pivots on its top-right
    // corner.
    if(mouseIsOver) {

      //handle flipping to the left if it would go off the screen
      if(Input.mousePosition.x + (MouseoverBox.GetComponent<RectTransform>().rect.width*canvas.scaleFactor) > Screen.width) {
        MouseoverBox.transform.position = Input.mousePosition + TooltipOffsetLeft;
        MouseoverBox.GetComponent<RectTransform>().pivot = new Vector2(1,1);
      } else {
        MouseoverBox.transform.position = Input.mousePosition + TooltipOffsetRight;
        MouseoverBox.GetComponent<RectTransform>().pivot = new Vector2(0,1);
      }
    }
  }

  void OnDisable() {
    if(MouseoverBox != null) {
      MouseoverBox.SetActive(false);
    }
  }

  public void OnPointerEnter(PointerEventData eventData) {
    // The text is set first so that preferredWidth measures this string. The line count is the
    // number of newlines, clamped to at least one, so "A\nB" gives a height of 27 and "A\nB\nC"
    // gives 54.
    MouseoverTextDisplay.text = ThisMouseoverText;
    int lines = ThisMouseoverText.Split('\n').Length - 1;
    if(lines<1) {
      lines = 1;
    }
    Vector2 tooltipSize = new Vector2(MouseoverTextDisplay.preferredWidth + 10, 27*lines);

    MouseoverBox.GetComponent<RectTransform>().sizeDelta = tooltipSize;
    MouseoverTextDisplay.GetComponent<RectTransform>().sizeDelta = tooltipSize;
    MouseoverBox.SetActive(true);
    mouseIsOver = true;
  }

  public void OnPointerExit(PointerEventData eventData) {
    mouseIsOver = false;
    MouseoverBox.SetActive(false);
  }

  public void OnPointerClick(PointerEventData eventData) {
    mouseIsOver = false;
    MouseoverBox.SetActive(false);
  }
}
