// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): cameras, animators, renderers,
// audio sources and canvases. Nothing is drawn or heard; each records the state it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => Engine.AllObjects()
            .Where(go => go.activeInHierarchy && go.tag == "MainCamera")
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    /// <summary>Records triggers, bools and played states in the order they came.</summary>
    public class Animator : Behaviour
    {
        public readonly List<string> History = new List<string>();
        public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        public string CurrentState;
        /// <summary>The length of the current state's clip, as its animation would give it.</summary>
        public float StateLength = 1f;

        /// <summary>When the last trigger was set, in game time.</summary>
        public float LastTriggerTime = float.NegativeInfinity;

        public void SetTrigger(string name)
        {
            History.Add("trigger " + name);
            LastTriggerTime = Time.time;
        }
        public void SetBool(string name, bool value) => Bools[name] = value;

        public void Play(string stateName)
        {
            CurrentState = stateName;
            History.Add("play " + stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = StateLength };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    /// <summary>Plays nothing; isPlaying holds until the clip's length has passed, or until Stop when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public AudioMixerGroup outputAudioMixerGroup;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && (loop || clip == null || Time.time < startedAt + clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop() => playing = false;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    /// <summary>Holds the alpha a graphic is drawn with, moving linearly while a cross-fade runs.</summary>
    public class CanvasRenderer : Component
    {
        float from = 1f, to = 1f, start, duration;
        bool unscaled;

        float Now => unscaled ? Time.unscaledTime : Time.time;

        public float GetAlpha() => duration <= 0 ? to : Mathf.Lerp(from, to, (Now - start) / duration);

        public void SetAlpha(float alpha)
        {
            from = to = alpha;
            duration = 0;
        }

        internal void FadeTo(float alpha, float seconds, bool ignoreTimeScale)
        {
            from = GetAlpha();
            to = alpha;
            unscaled = ignoreTimeScale;
            start = Now;
            duration = seconds;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

// The game names this namespace without using anything from it; a namespace needs a type to be seen.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour { }
}
