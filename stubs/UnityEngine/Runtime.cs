// Stand-in for the Unity engine (UnityEngine): coroutines, time, input, scenes, logging and the
// application's settings. Time runs in fixed steps of 1/60 s; input is what the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float resumeAt;
        internal bool done;
        internal int step;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) => stack.Contains(routine);

        internal bool Ready() => waiting switch
        {
            WaitForSeconds _ => Time.time >= resumeAt,
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            _ => true,
        };

        internal void Advance()
        {
            step = Time.frameCount;
            while (stack.Count > 0 && !done)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                waiting = stack.Peek().Current;
                if (waiting is IEnumerator nested) { stack.Push(nested); continue; }
                if (waiting is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public bool isDone => SceneManagement.SceneManager.loaded == scene;
    }

    public static class Time
    {
        public const float Step = 1f / 60f;
        static float scale = 1f;

        /// <summary>
        /// Unity measures deltaTime from each real frame. Here every frame lasts exactly Step times
        /// timeScale, which is 1/60 s at the default scale of 1.
        /// </summary>
        public static float deltaTime => Step * scale;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = value; }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += Step;
        }

        internal static void Reset() { scale = 1f; time = 0; unscaledTime = 0; frameCount = 0; }
    }

    public enum KeyCode
    {
        None, Backspace, Return, Escape, Space, KeypadEnter, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0,
    }

    /// <summary>What is held, pressed and released this frame is set by the host with Press.</summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static string pendingText = string.Empty;

        public static string inputString { get; private set; } = string.Empty;
        public static Vector3 mousePosition { get; set; }
        public static bool anyKey => held.Count > 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        /// <summary>Host side: holds the key during the next frame, typing the given text with it.</summary>
        public static void Press(KeyCode key, string typed = "")
        {
            pending.Add(key);
            pendingText += typed;
        }

        internal static void NextFrame()
        {
            up = new HashSet<KeyCode>(held.Except(pending));
            down = new HashSet<KeyCode>(pending.Except(held));
            held = pending;
            inputString = pendingText;
            pending = new HashSet<KeyCode>();
            pendingText = string.Empty;
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); pending.Clear();
            pendingText = inputString = string.Empty;
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host sends them to standard error.</summary>
        public static TextWriter Output = TextWriter.Null;

        public static void Log(object message) => Output.WriteLine(message);
        public static void LogWarning(object message) => Output.WriteLine("Warning: " + message);
        public static void LogError(object message) => Output.WriteLine("Error: " + message);

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception);
            Output.WriteLine("Exception: " + exception);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Unity takes the version from the player settings and persistentDataPath from a per-user
        /// platform folder. Here the version is fixed and the path is the current directory.
        /// </summary>
        public static string version = "1.0";
        public static string persistentDataPath = Directory.GetCurrentDirectory();
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the actual display or window size. Here both values are fixed fields that
        /// nothing updates.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        /// <summary>The texture last set, null for the system cursor.</summary>
        public static Texture2D current;

        /// <summary>
        /// The hotspot and cursor mode are ignored here, while Unity uses them to place and draw
        /// the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    /// <summary>Kept as a JSON file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, int> Ints => ints ??= File.Exists(FilePath)
            ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            // Unity keeps prefs in the platform's store and writes them on Save or on quit. Here
            // every SetInt rewrites the whole JSON file at once.
            Ints[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(ints));
        }

        internal static void Unload() => ints = null;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are the builders the host registers in Engine.Scenes by build index.</summary>
    public static class SceneManager
    {
        internal static int loaded = -1;

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            loaded = -1;
            Engine.RequestScene(sceneBuildIndex);
            return new AsyncOperation { scene = sceneBuildIndex };
        }
    }
}
