/*
 * Animates one explosion fragment: it spins, drifts at a random speed, fades its sprite after half
 * a second, and destroys its parent object once fully transparent.
 */
using UnityEngine;

public class ExplosionIconAnimator : MonoBehaviour
{
    Vector2 Direction;
    bool spinDirection;
    private float secondsUntilFade = 0.5f;
    Color tempColor;
    float speed;

    // Start is called before the first frame update
    void Start()
    {
        transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
        // A random unit vector plus the start position, so the drift is offset by where the
        // fragment begins.
        Direction = Random.insideUnitCircle.normalized + (Vector2)transform.localPosition;
        spinDirection = Random.value > .5f;
        tempColor = GetComponent<SpriteRenderer>().color;
        speed = Random.Range(1f, 4f);
    }

    // Update is called once per frame
    void Update()
    {
        if (spinDirection)
        {
            // Turns one degree about z per frame, so spin speed follows frame rate.
            transform.Rotate(Vector3.forward);
        }
        else
        {
            transform.Rotate(Vector3.back);
        }

        secondsUntilFade -= Time.deltaTime;

        if (secondsUntilFade <= 0)
        {
            // The color is applied before being lowered, so the renderer lags one frame; at 0.5
            // per second, alpha 1 reaches zero in two seconds.
            GetComponent<SpriteRenderer>().color = tempColor;
            tempColor.a -= 0.5f * Time.deltaTime;
        }

        transform.localPosition = (Vector2)transform.localPosition + Direction * Time.deltaTime * speed;
        
        if (tempColor.a <= 0)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
