/*
 * Blinks a TextMeshPro text by toggling its enabled flag every 0.6 seconds, and keeps it visible
 * with a fresh timer on any frame where its text has changed.
 */
using UnityEngine;
using TMPro;

public class BlinkingCursor : MonoBehaviour
{
    TextMeshProUGUI Cursor;
    float CursorBlinkTime = CursorBlinkTimeDefault;
    string PreviousText = string.Empty;
    static float CursorBlinkTimeDefault = 0.6f;

    void Start()
    {
        Cursor = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        CursorBlinkTime -= Time.deltaTime;
        // Comparing with last frame's text makes typing hold the cursor on instead of letting it
        // blink off.
        if (PreviousText != Cursor.text)
        {
            Cursor.enabled = true;
            CursorBlinkTime = CursorBlinkTimeDefault;
        }
        else if (CursorBlinkTime <= 0f)
        {
            Cursor.enabled = !Cursor.enabled;
            CursorBlinkTime = CursorBlinkTimeDefault;
        }

        PreviousText = Cursor.text;
    }
}
