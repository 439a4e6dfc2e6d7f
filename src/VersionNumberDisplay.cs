using UnityEngine;

public class VersionNumberDisplay : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Application.version is the version set in the Unity Player Settings.
        GetComponent<TMPro.TextMeshProUGUI>().text = "Version: " + Application.version;
    }
}
