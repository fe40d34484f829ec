// Stand-in for Unity's saving, settings, resources, audio and renderers, written for the game's
// scripts and the host; it is not Unity's code. No sound device and no renderer: audio is recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Under $XDG_CONFIG_HOME, else ~/.config, as the engine keeps it on Linux.</summary>
        public static string persistentDataPath
        {
            get
            {
                string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                if (string.IsNullOrEmpty(config))
                    config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
                return Directory.CreateDirectory(Path.Combine(config, "unity3d", "game")).FullName;
            }
        }

        public static void Quit() => Engine.quit = true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, float> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
        static Dictionary<string, float> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, float>>(File.ReadAllText(FilePath))
            : new Dictionary<string, float>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out float v) ? v : defaultValue;
        /// <summary>
        /// Ints and floats share one store, so an int read of a key saved with SetFloat truncates
        /// it toward zero. Unity keeps the two types apart.
        /// </summary>
        public static int GetInt(string key) => (int)GetFloat(key);
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class QualitySettings
    {
        static int level = 3;

        public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object { }

    public static class Resources
    {
        /// <summary>
        /// Every path gives a new named placeholder, never null; Unity returns null when no asset
        /// is at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    /// <summary>A named placeholder: no sound data.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Each clip played, with its pitch, until the host reads and clears it.</summary>
        public static readonly List<string> played = new List<string>();

        public float volume = 1, pitch = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => PlayDelayed(0);

        /// <summary>
        /// The delay is ignored and nothing sounds, and isPlaying never turns false again. Unity
        /// plays after the delay and clears isPlaying when the clip ends.
        /// </summary>
        public void PlayDelayed(float delay)
        {
            isPlaying = true;
            played.Add($"{clip?.name} ({pitch:0.00})");
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class CanvasRenderer : Component { }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}
