/*
 * Starts loading the scene at build index scene asynchronously as soon as the object starts. While
 * that runs, it pulses the loading text's alpha on and off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    [SerializeField]
    private int scene;

    [SerializeField]
    private Text loadingText;
    private bool loadScene = false;

    void Start()
    {
        StartCoroutine(LoadNewScene());
        // Set after the coroutine starts; Update pulses the text only once this is true.
        loadScene = true;
    }

    void Update()
    {
        if (loadScene == true)
        {
            // PingPong rises from 0 to 1 over one second and falls back, so at Time.time 1.5 the
            // alpha is 0.5.
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1.0f));   
        }
    }

    IEnumerator LoadNewScene()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);

        // Yields one frame at a time until the load finishes.
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
