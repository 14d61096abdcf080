// Stand-in for the Unity engine's platform services (Time, Input, PlayerPrefs, Application, Debug,
// AudioListener, Screen) and scene loading, written from the game's calls. The host sets the input;
// PlayerPrefs keeps plain key=value lines in the file the host names, else only in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { E, F, G, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>The tilt; the host sets it.</summary>
        public static Vector3 acceleration { get; set; }

        /// <summary>Host: the key goes down and up within the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyUp(KeyCode key) => pressed.Contains(key);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        /// <summary>Host: keeps the preferences in this file from now on (null: in memory only).</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
            }
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        internal static void Reset() => quitting = null;
    }

    public static class Debug
    {
        /// <summary>Pauses the editor in Unity; there is no editor here.</summary>
        public static void Break() { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static Scene active;
        static int pending = -1;

        /// <summary>Host: the builder makes the scene's objects; Awake and OnEnable follow it.</summary>
        public static void Register(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        /// <summary>Replaces the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetActiveScene() => active;

        internal static void Reset()
        {
            active = default;
            pending = -1;
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            (string name, Action build) = scenes[pending];
            active = new Scene { name = name, buildIndex = pending };
            pending = -1;
            Engine.Clear();
            Engine.building++;
            build();
            Engine.building--;
            foreach (MonoBehaviour m in Engine.behaviours.ToArray())
                if (!m.awoken && !m.destroyed && m.gameObject.activeInHierarchy) Engine.Wake(m);
        }
    }
}
