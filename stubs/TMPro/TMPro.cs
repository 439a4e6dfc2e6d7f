// Stand-in for TextMesh Pro (TMPro, TMPro.Examples): texts with rich-text tags, measured with a
// fixed advance per visible character, and the two vertex effects the game adds and removes.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = string.Empty;
        public float fontSize = 36f;

        public float alpha
        {
            get => color.a;
            set { var c = color; c.a = value; color = c; }
        }

        /// <summary>The text without its rich-text tags.</summary>
        public string GetParsedText() => Regex.Replace(text ?? string.Empty, "<[^>]*>", string.Empty);

        /// <summary>Each visible character advances 0.6 of the font size.</summary>
        public float CharacterAdvance => fontSize * 0.6f;
        public float preferredWidth => GetPreferredValues().x;
        public Vector2 GetPreferredValues() => GetPreferredValues(text);

        public Vector2 GetPreferredValues(string value) =>
            new Vector2(Regex.Replace(value ?? string.Empty, "<[^>]*>", string.Empty).Length * CharacterAdvance, fontSize * 1.2f);
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public static class TMP_TextUtilities
    {
        public static bool IsIntersectingRectTransform(RectTransform rectTransform, Vector3 position, Camera camera)
        {
            var r = rectTransform.rect;
            var p = position - rectTransform.position;
            return p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;
        }

        public static int GetCursorIndexFromPosition(TMP_Text textComponent, Vector3 position, Camera camera)
        {
            float left = textComponent.rectTransform.position.x + textComponent.rectTransform.rect.x;
            int index = Mathf.Clamp((int)((position.x - left) / textComponent.CharacterAdvance + 0.5f), 0, textComponent.GetParsedText().Length);
            return index;
        }
    }
}

namespace TMPro.Examples
{
    public class WarpTextExample : MonoBehaviour
    {
        public AnimationCurve VertexCurve;
        public float CurveScale = 1f;
    }

    public class VertexShakeA : MonoBehaviour { }
}
