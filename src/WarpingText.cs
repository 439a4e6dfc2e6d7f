using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WarpingText : MonoBehaviour
{
    public string IncorrectLetters;

    private TMPro.Examples.WarpTextExample Warp;
    private TextMeshProUGUI TMPComponant;

    float time;
    float Duration = 2f;
    // Start is called before the first frame update
    void Start()
    {
        // The shake component is removed before the warp is added, so only one effect edits the
        // text vertices.
        Destroy(GetComponent<TMPro.Examples.VertexShakeA>());
        Warp = gameObject.AddComponent<TMPro.Examples.WarpTextExample>();
        // The warp is kept off until the first Update, after VertexCurve has been set below.
        Warp.enabled = false;
        TMPComponant = GetComponent<TextMeshProUGUI>();
        TMPComponant.text = IncorrectLetters;

        // Two peaks across the text width give a wave that rises from 2 to 5 and back, twice.
        Warp.VertexCurve = new AnimationCurve(new Keyframe(0, 2), new Keyframe(0.25f, 5), new Keyframe(0.5f, 2), new Keyframe(0.75f, 5), new Keyframe(1, 2));
    }

    // Update is called once per frame
    void Update()
    {
        if(!Warp.enabled)
        {
            Warp.enabled = true;
        }
        
        time += Time.deltaTime / Duration;
        // Called every frame, this restarts a half-second fade to transparent that ignores time
        // scale.
        TMPComponant.CrossFadeColor(new Color(1, 1, 1, 0), Duration/4, false, true);

        // time runs from 0 to 1 over Duration seconds, so the warp reaches its full scale of 30
        // as the object is destroyed.
        Warp.CurveScale = Mathf.Lerp(0, 30, time);

        if(time >= 1)
        {
            Destroy(gameObject);
        }
    }
}
