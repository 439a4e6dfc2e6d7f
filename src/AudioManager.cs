/*
 * Plays named sounds and random clips from sound groups, routing each by its mixer group name to
 * AudioSources added to this object. There is a pool of six sources for effects and one each for
 * ambience, music and voice. A Sound's source is only set when the sound plays, so Stop, FadeOut
 * and GameMusicPlaying only reach sounds that have been played. Game music is drawn without
 * repeats from a pool that refills when empty, and a fade in progress holds back the next track
 * until it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioMixerGroup mixerGroup;
    public Sound[] sounds;
    public SoundGroup[] soundGroups;

    int EffectSourceSelectedIndex = 0;
    List<AudioSource> EffectSources = new List<AudioSource>();
    AudioSource AmbienceSource;
    AudioSource MusicSource;
    AudioSource VoiceSource;
    List<string> MusicTracks = new List<string>();
    List<string> MusicTracks_Temp = new List<string>();
    public string CurrentMusicTrack;
    bool MusicIsFading;

    /// <summary>
    /// Keeps the first instance alive across scene loads.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // Six effect sources let up to six FX clips overlap.
        for (int i = 0; i < 6; i++)
        {
            EffectSources.Add(gameObject.AddComponent<AudioSource>());
        }
        AmbienceSource = gameObject.AddComponent<AudioSource>();
        MusicSource = gameObject.AddComponent<AudioSource>();
        VoiceSource = gameObject.AddComponent<AudioSource>();

        foreach (Sound s in sounds)
        {
            // Every Music-group sound except menu, win and lose goes into the random game-music
            // pool.
            if(s.mixerGroup.name == "Music" && s.name != "M_MenuMusic" && s.name != "M_Lose" && s.name != "M_Win")
            {
                MusicTracks.Add(s.name);
            }
        }

        foreach(SoundGroup so in soundGroups)
        {
            // Each group's clips are loaded from its Resources path once, here.
            so.audioClips = Resources.LoadAll<AudioClip>(so.filePath);
        }

        // Working copy that PlayRandomGameMusic draws from and empties.
        MusicTracks_Temp = new List<string>(MusicTracks);
    }

    public void Play(string sound)
    {
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }

        MakeSound(s);
    }

    public void PlayRandomSoundFromGroup(string groupName)
    {
        SoundGroup sg = Array.Find(soundGroups, item => item.name == groupName);

        // A temporary Sound carries the picked clip and the group's volume and mixer group;
        // pitchVariance 0 keeps its pitch from varying.
        Sound s = new Sound();
        s.clip = sg.audioClips[UnityEngine.Random.Range(0, sg.audioClips.Length)];
        s.volume = sg.volume;
        s.mixerGroup = sg.mixerGroup;
        s.pitchVariance = 0;

        MakeSound(s);
    }

    void MakeSound(Sound s)
    {
        switch (s.mixerGroup.name)
        {
            case "FX":
                // Round-robin: advances at least one slot and skips sources playing a looping
                // clip, so a non-looping sound is cut off when its slot comes round again.
                do
                {
                    EffectSourceSelectedIndex++;
                    if (EffectSourceSelectedIndex >= EffectSources.Count)
                    {
                        EffectSourceSelectedIndex = 0;
                    }
                } while (EffectSources[EffectSourceSelectedIndex].isPlaying && EffectSources[EffectSourceSelectedIndex].loop);
                s.source = EffectSources[EffectSourceSelectedIndex];
                break;
            case "Ambience":
                s.source = AmbienceSource;
                break;
            case "Music":
                s.source = MusicSource;
                break;
            case "Voice":
                s.source = VoiceSource;
                break;
        }

        // A mixer group name outside the four cases leaves s.source as it was.
        s.source.clip = s.clip;
        s.source.loop = s.loop;
        s.source.outputAudioMixerGroup = s.mixerGroup;
        // Variance is applied symmetrically: volume 0.8 with volumeVariance 0.2 gives a random
        // volume between 0.72 and 0.88.
        s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2f, s.volumeVariance / 2f));
        s.source.pitch = s.pitch * (1f + UnityEngine.Random.Range(-s.pitchVariance / 2f, s.pitchVariance / 2f));
        s.source.Play();
    }

    public bool CheckIfSoundGroup(string audioName)
    {
        foreach (SoundGroup sg in soundGroups)
        {
            if(sg.name == audioName)
            {
                return true;
            }
        }
        return false;
    }

    public void Stop(string name)
    {
        // An empty name does nothing.
        if (name.Length > 0)
        {
            Sound s = Array.Find(sounds, sound => sound.name == name);

            if(s.source != null)
            {
                s.source.Stop();
            }
        }
    }

    public void PlayRandomGameMusic()
    {
        // Refilling only when drained means each pooled track plays once per cycle.
        if(MusicTracks_Temp.Count <= 0)
        {
            MusicTracks_Temp = new List<string>(MusicTracks);
        }
        CurrentMusicTrack = MusicTracks_Temp[UnityEngine.Random.Range(0, MusicTracks_Temp.Count)];
        MusicTracks_Temp.Remove(CurrentMusicTrack);

        // Waiting for the fade keeps FadeOut's final Stop and volume reset from cutting off the
        // new track when it uses the same music source.
        if (MusicIsFading)
        {
            StartCoroutine(WaitForFadePlay(CurrentMusicTrack));
        }
        else
        {
            Play(CurrentMusicTrack);
        }
    }

    public bool GameMusicPlaying()
    {
        Sound s = Array.Find(sounds, sound => sound.name == CurrentMusicTrack);

        if (s != null && s.source != null && s.source.isPlaying)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public float GetCurrentMusicTrackLength()
    {
        Sound s = Array.Find(sounds, item => item.name == CurrentMusicTrack);
        return s.clip.length;
    }

    IEnumerator WaitForFadePlay(string soundName)
    {
        while (MusicIsFading)
        {
            yield return null;
        }

        Play(soundName);
    }

    /// <summary>
    /// Lowers the volume linearly to zero over about FadeTime seconds, e.g. start 1 with FadeTime 2
    /// loses 0.5 per second. It then stops the source and restores the starting volume.
    /// MusicIsFading is set by any fade, not only one on music.
    /// </summary>
    public IEnumerator FadeOut(string name, float FadeTime)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        float startVolume = s.source.volume;

        MusicIsFading = true;
        while (s.source.volume > 0)
        {
            s.source.volume -= startVolume * Time.deltaTime / FadeTime;
            yield return null;
        }

        s.source.Stop();
        s.source.volume = startVolume;
        MusicIsFading = false;
    }
}
