using TMPro;
using UnityEngine;

public class EvaporatingText : MonoBehaviour
{
    float time;
    private Vector3 startScale = new Vector3(1, 1, 1);
    private Vector3 Upscaled = new Vector3(1.2f, 1.2f, 1.2f);
    private float Duration = 1.1f;
    private TextMeshProUGUI TMPComponant;

    // Start is called before the first frame update
    void Start()
    {
        TMPComponant = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Normalised progress: reaches 1 after Duration seconds (1.1 s). Lerp clamps at 1, so
        // alpha ends exactly at 0.
        time += Time.deltaTime / Duration;


        transform.localScale = Vector3.Lerp(startScale, Upscaled, time);
        TMPComponant.alpha = Mathf.Lerp(1, 0, time);

        if (TMPComponant.alpha <= 0)
        {
            Destroy(gameObject);
        }
    }
}
