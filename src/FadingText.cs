/*
 * Floating text that drifts right, waits half a second, fades each frame until invisible and
 * destroys itself; Initialise relies on Awake having cached the component.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class FadingText : MonoBehaviour
{
    TextMeshProUGUI textComponent;
    float speed = 15f;
    Vector3 direction = Vector3.right;
    float fadeStep = 6f / 1000f;

    void Awake()
    {
        textComponent = GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {
        StartCoroutine(FadeOutDestroy());    
    }
    
    void Update()
    {
        float distance = speed * Time.deltaTime;
        transform.Translate(direction * distance);
    }

    public void Initialise(string text, Color color)
    {
        textComponent.text = text;
        textComponent.color = color;
    }

    IEnumerator FadeOutDestroy()
    {
        yield return new WaitForSeconds(0.5f);
        while (textComponent.color.a > 0)
        {
            // The step applies per frame, not per second, so from alpha 1 the fade takes about 167
            // frames.
            textComponent.color -= new Color(0, 0, 0, fadeStep);
            yield return null;
        }
        Destroy(gameObject);
    }

    void OnDisable()
    {
        // A disabled label is destroyed rather than left half-faded.
        Destroy(gameObject);
    }
}
