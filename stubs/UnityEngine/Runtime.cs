// Stand-in for the Unity engine (UnityEngine): time, input, screen, application, logging, random
// numbers, saved preferences and scene loading, only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>The host sets the size.</summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum LogType { Error, Log }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The host sets the platform, identifier and data folder.</summary>
        public static RuntimePlatform platform { get; set; }
        public static string identifier { get; set; } = "";
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-data");

        /// <summary>There is no browser: the URL is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        internal static void Log(string message, LogType type)
        {
            Console.WriteLine(message);
            logMessageReceived?.Invoke(message, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message?.ToString(), LogType.Log);
        /// <summary>
        /// The context is dropped here; Unity uses it to select that object in the editor when the
        /// message is clicked.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogError(object message) => Application.Log(message?.ToString(), LogType.Error);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        /// <summary>The top is excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    /// <summary>Kept in a file under persistentDataPath, so that values survive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reload() => values = null;

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void DeleteAll() => Values.Clear();

        /// <summary>
        /// Only this call writes the file; Unity also writes preferences by itself when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame, every object not kept by DontDestroyOnLoad goes and the scene is built.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
