/*
 * Keeps an inspector-assigned tooltip box sized to its text and beside the cursor for as long as
 * this component is enabled, with no pointer events involved. Sizing runs in OnEnable, while
 * following and left/right flipping run every frame, using the same rules as TooltipHandler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class TooltipHandlerSimple : MonoBehaviour {

  public string ThisMouseoverText;
  public GameObject MouseoverBox;
  public TextMeshProUGUI MouseoverTextDisplay;
  Canvas canvas;

  Vector3 TooltipOffsetRight = Vector3.right*14;
  Vector3 TooltipOffsetLeft = Vector3.left*14;

  /// <summary>
  /// canvas is only read in Update, which first runs after Start, so assigning it here is enough
  /// even though OnEnable fires earlier.
  /// </summary>
  void Start () {
    canvas = GetComponentInParent<Canvas>();
  }

  void OnEnable() {
    MouseoverTextDisplay.text = ThisMouseoverText;
    int lines = ThisMouseoverText.Split('\n').Length - 1;
    if(lines<1) {
      lines = 1;
    }
    Vector2 tooltipSize = new Vector2(MouseoverTextDisplay.preferredWidth + 10, 27*lines);

    MouseoverBox.GetComponent<RectTransform>().sizeDelta = tooltipSize;
    MouseoverTextDisplay.GetComponent<RectTransform>().sizeDelta = tooltipSize;
  }

  void Update () {
    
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
