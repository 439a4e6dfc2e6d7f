/*
 * Fades a black Image in or out: each call first sets the opposite alpha, then cross-fades over
 * the given duration, optionally ignoring time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    [SerializeField] Image black;

    void Start()
    {
        FadeIn(1);
    }

    public void FadeIn(float duration, bool ignoreTimeScale = false)
    {
        black.color = Color.black;
        black.canvasRenderer.SetAlpha(1f);
        black.CrossFadeAlpha(0f, duration, ignoreTimeScale);
    }

    public void FadeOut(float duration, bool ignoreTimeScale = false)
    {
        black.color = Color.black;
        black.canvasRenderer.SetAlpha(0f);
        black.CrossFadeAlpha(1f, duration, ignoreTimeScale);
    }
}
