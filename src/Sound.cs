using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// One named sound that AudioManager plays: its clip, mixer group and playing settings. Variances
/// are the total spread around the volume or pitch. source is the AudioSource it last played on.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public AudioMixerGroup mixerGroup;
    public float volume = 1f;
    public float volumeVariance;
    public float pitch = 1f;
    public float pitchVariance;
    public bool loop;

    [HideInInspector]
    public AudioSource source;
}

/// <summary>
/// A named set of clips loaded from a Resources folder, one of which plays at random.
/// </summary>
[System.Serializable]
public class SoundGroup
{
    public string name;
    public string filePath;
    public AudioMixerGroup mixerGroup;
    public float volume = 1f;

    [HideInInspector]
    public AudioClip[] audioClips;
}
