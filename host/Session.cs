using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using WorldMapStrategyKit;

namespace Host
{
    /// <summary>
    /// One run of the game: a fresh world with the singletons cleared, the scenes registered and the
    /// loading screen loaded. Commands feed input, run frames and print what the screen shows.
    /// </summary>
    public class Session
    {
        readonly TextWriter output;

        public Session(string dataDirectory, int? seed, TextWriter output)
        {
            this.output = output;
            Engine.Reset();
            ClearSingletons();
            if (seed is int s) UnityEngine.Random.InitState(s);
            Directory.CreateDirectory(dataDirectory);
            Application.persistentDataPath = dataDirectory;
            Application.version = typeof(GameLoop).Assembly.GetName().Version.ToString(3);
            Scenes.Register();
            SceneManager.LoadScene(0);
            Engine.Frame();
            output.Write(Show());
            for (int i = 0; i < 10 && Manager.Instance == null; i++) Engine.Frame();
            Engine.Frame();
            output.Write(Show());
        }

        static void ClearSingletons()
        {
            GameLoop.Instance = null;
            Manager.Instance = null;
            Manager.Player = new Player();
            Manager.PlayerProgress = null;
            AudioManager.instance = null;
            AchievementManager.Instance = null;
            MedalManager.Instance = null;
            ReferenceManager.Instance = null;
            Steamworks.SteamUserStats.AchievementsSet.Clear();
            Steamworks.SteamUserStats.StoreCount = 0;
        }

        /// <summary>Runs one command line; every command runs at least one frame.</summary>
        public void Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            var parts = line.Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "type":
                    foreach (char c in arg)
                    {
                        Input.Press(char.IsLetter(c) ? KeyCode.A + (char.ToUpperInvariant(c) - 'A') : c == ' ' ? KeyCode.Space : KeyCode.None, c.ToString());
                        Engine.Frame();
                    }
                    Engine.Frame();
                    break;
                case "key":
                    // Held for one frame, then let go, so two key commands are two presses.
                    if (Enum.TryParse(arg, true, out KeyCode key)) Input.Press(key);
                    else output.WriteLine("no key named " + arg);
                    Engine.Frame();
                    Engine.Frame();
                    break;
                case "click":
                    Pointer(arg, (IPointerClickHandler h) => h.OnPointerClick(new PointerEventData()), true);
                    break;
                case "hover":
                    Pointer(arg, (IPointerEnterHandler h) => h.OnPointerEnter(new PointerEventData()), false);
                    break;
                case "leave":
                    Pointer(arg, (IPointerExitHandler h) => h.OnPointerExit(new PointerEventData()), false);
                    break;
                case "country":
                    // The left button goes down on the map, away from the HUD, and comes up on the
                    // country: the map's click and the button's release come in the same frame.
                    int index = WMSK.instance == null ? -1 : WMSK.instance.GetCountryIndex(arg);
                    if (index < 0) output.WriteLine("no country named " + arg + " on the map");
                    Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
                    Input.Press(KeyCode.Mouse0);
                    Engine.Frame();
                    if (index >= 0) WMSK.instance.ClickCountry(index);
                    Engine.Frame();
                    break;
                case "wait":
                    Wait(float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) ? seconds : 0f);
                    break;
                case "show":
                    Engine.Frame();
                    output.Write(Show());
                    break;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    Engine.Frame();
                    break;
            }
        }

        /// <summary>Runs frames for that many seconds at 60 frames a second, at least one.</summary>
        public void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.Step - 0.001f));
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        void Pointer<T>(string name, Action<T> send, bool needsInteractable)
        {
            var target = Visible().FirstOrDefault(go => go.name == name);
            var selectable = target?.GetComponent<Selectable>();
            if (target == null) output.WriteLine("nothing named " + name + " is on the screen");
            else if (needsInteractable && selectable != null && !selectable.IsInteractable()) output.WriteLine(name + " is not interactable");
            else
            {
                // As Unity's event system does, only enabled components take pointer events.
                var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
                if (handlers.Length == 0) output.WriteLine(name + " does not take that");
                foreach (var h in handlers)
                {
                    try { send(h); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            Engine.Frame();
        }

        /// <summary>Active objects that are not under a disabled canvas, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Visible() => Engine.Roots.ToList().SelectMany(Visible);

        static IEnumerable<GameObject> Visible(GameObject go)
        {
            var canvas = go.GetComponent<Canvas>();
            if (!go.activeSelf || (canvas != null && !canvas.enabled) || (Scenes.OnScreen.TryGetValue(go.name, out var shown) && !shown())) yield break;
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (var d in Visible(child.gameObject)) yield return d;
            }
        }

        /// <summary>
        /// Every visible, enabled text and the buttons and toggles with their labels, marked when not
        /// interactable; images with a sprite show the sprite's name.
        /// </summary>
        public static string Show()
        {
            var sb = new StringBuilder("--- screen ---\n");
            var inside = new HashSet<GameObject>();
            foreach (var go in Visible())
            {
                var selectable = go.GetComponent<Selectable>();
                if (selectable != null && selectable.enabled && !inside.Contains(go))
                {
                    var subtree = Visible(go).ToList();
                    inside.UnionWith(subtree);
                    var label = string.Join(" / ", subtree.Select(Text).Where(t => t.Length > 0));
                    var toggle = selectable as Toggle;
                    sb.Append("  [" + go.name + "]" + (label.Length > 0 ? " " + label : string.Empty))
                      .Append(toggle != null ? (toggle.isOn ? " (on)" : " (off)") : string.Empty)
                      .AppendLine(selectable.interactable ? string.Empty : " (not interactable)");
                }
                else if (!inside.Contains(go) && Text(go) is string text && text.Length > 0)
                {
                    sb.AppendLine("  " + go.name + ": " + text);
                }
            }
            return sb.Append(Map()).ToString();
        }

        /// <summary>
        /// The map's coloured countries (a dino country the player can select is "contested"), its
        /// war chests, and the country the camera flies to. Names show where the map shows labels, or for conquered
        /// countries; other countries show where they lie.
        /// </summary>
        static string Map()
        {
            var map = WMSK.instance;
            if (map == null || !map.gameObject.activeInHierarchy) return string.Empty;
            string Where(Country c) => map.showCountryNames ? c.name : $"the country at {Math.Abs(c.center.x * 360):0.#}{(c.center.x < 0 ? "W" : "E")} {Math.Abs(c.center.y * 180):0.#}{(c.center.y < 0 ? "S" : "N")}";
            var sb = new StringBuilder();
            // A selectable dino country takes the loop's ContestedColor, which it blends at start.
            var palette = new Dictionary<string, Color>(Scenes.Palette) { ["ContestedColor"] = GameLoop.Instance == null ? default : (Color)typeof(GameLoop).GetField("ContestedColor", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameLoop.Instance) };
            foreach (var (kind, field) in new[] { ("selected", "SelectedColor"), ("selectable", "SelectableColor"), ("dino", "EnemyColor"), ("contested", "ContestedColor"), ("conquered", "ConqueredColor") })
            {
                var countries = map.countries.Where(c => map.SurfaceColors.TryGetValue(c.name, out var colour) && colour == palette[field]).ToList();
                if (countries.Count == 0) continue;
                var shown = kind == "conquered" ? countries.Select(c => c.name) : countries.Select(Where);
                sb.AppendLine("  Map " + kind + ": " + string.Join("; ", shown));
            }
            var chests = map.countries.Where(c => c.upgrade).ToList();
            if (chests.Count > 0) sb.AppendLine("  Map war chests: " + string.Join("; ", chests.Select(Where)));
            if (map.isFlying)
            {
                var target = map.countries.FirstOrDefault(c => c.center == map.viewCenter);
                sb.AppendLine("  Map: flying" + (target != null ? " to " + Where(target) : string.Empty));
            }
            return sb.ToString();
        }

        /// <summary>What an object shows: its text without rich-text tags (characters set invisible become spaces), or its sprite.</summary>
        static string Text(GameObject go)
        {
            var tmp = go.GetComponent<TextMeshProUGUI>();
            var legacy = go.GetComponent<UnityEngine.UI.Text>();
            var image = go.GetComponent<Image>();
            var wavy = go.GetComponent<WavySprite>();
            if (tmp != null && tmp.enabled) return Visible(tmp.text);
            if (legacy != null && legacy.enabled) return legacy.text.Trim();
            if (image != null && image.enabled && image.sprite != null) return "<" + image.sprite.name + ">" + (image.color == Color.black ? " (dark)" : string.Empty);
            if (wavy != null && wavy.texture != null) return "<" + wavy.texture.name + ">";
            return string.Empty;
        }

        static string Visible(string richText)
        {
            var sb = new StringBuilder();
            bool hidden = false;
            foreach (Match m in Regex.Matches(richText ?? string.Empty, "<[^>]*>|[^<]+|<"))
            {
                if (m.Value.StartsWith("<alpha=")) hidden = m.Value.StartsWith("<alpha=#00");
                else if (!m.Value.StartsWith("<") || m.Value == "<") sb.Append(hidden ? new string(' ', m.Value.Length) : m.Value);
            }
            return Regex.Replace(sb.ToString().TrimEnd().Replace('\u00A0', ' '), @"\s*\n\s*", " / ");
        }
    }
}
