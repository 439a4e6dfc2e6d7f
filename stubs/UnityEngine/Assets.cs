// Stand-in for the Unity engine (UnityEngine): assets and Resources. Resources.Load reads the
// output's Resources/ folder: text files as TextAsset, any file as Sprite, Texture2D or AudioClip
// (named after the file), and ScriptableObject assets from JSON files of the class's fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Holds no sample data and ignores channels and stream, unlike Unity's clip, which keeps
        /// them.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };

        /// <summary>The length of a PCM WAV file from its header; other files have none.</summary>
        internal static AudioClip FromFile(string file)
        {
            var bytes = File.ReadAllBytes(file);
            float length = 0;
            if (bytes.Length >= 44 && System.Text.Encoding.ASCII.GetString(bytes, 8, 4) == "WAVE")
            {
                length = (float)BitConverter.ToInt32(bytes, 40) / BitConverter.ToInt32(bytes, 28);
            }
            return new AudioClip { length = length };
        }
    }

    public class ScriptableObject : Object { }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

        public static T Load<T>(string path) where T : Object
        {
            if (cache.TryGetValue((path, typeof(T)), out var cached)) return (T)cached;
            var folder = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
            var file = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            if (file == null) return null;
            var asset = (T)FromFile(typeof(T), file);
            cache[(path, typeof(T))] = asset;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return new T[0];
            // Gives one element for every file in the folder, unlike Unity, which returns only the
            // assets of type T.
            return Directory.GetFiles(folder).OrderBy(f => f)
                .Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).ToArray();
        }

        static Object FromFile(Type type, string file)
        {
            Object asset;
            if (type == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(file) };
            else if (type == typeof(AudioClip)) asset = AudioClip.FromFile(file);
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, json);
            else asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        internal static void ClearCache() => cache.Clear();
    }
}
