// Stand-in for the WavySprite effect: holds the texture it would draw waving, and draws nothing.
using UnityEngine;

public class WavySprite : MonoBehaviour
{
    public Texture2D texture;
}
