using UnityEngine;

/// <summary>
/// Shakes the camera it sits on. While shakeDuration is above zero the camera stands at a random
/// point within shakeAmount of its resting place, and the duration runs down; then it is back at
/// rest.
/// </summary>
public class ScreenShake : MonoBehaviour
{
    public float shakeDuration = 0f;
    public float shakeAmount = 0.7f;

    Vector3 restPosition;

    void Awake()
    {
        restPosition = transform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            transform.localPosition = restPosition + (Vector3)(Random.insideUnitCircle * shakeAmount);
            shakeDuration -= Time.deltaTime;
        }
        else
        {
            shakeDuration = 0f;
            transform.localPosition = restPosition;
        }
    }
}
