// Stand-in for the Unity engine: time, keyboard, console log, data folder, PlayerPrefs, coroutine
// waits and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The frame's time; deltaTime is the frame's length times timeScale.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// The keys src/ reads.
    /// </summary>
    public enum KeyCode
    {
        None, W, S, UpArrow, DownArrow, M, N, Q, O, P, Escape
    }

    /// <summary>
    /// Keys held, and the keys pressed in this frame only.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>
    /// Writes what the game reports to the console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");
        public static void LogError(object message) => Console.WriteLine($"Error: {message}");
    }

    /// <summary>
    /// The folder for saved data: the working folder unless the host sets another.
    /// </summary>
    public static class Application
    {
        public static string persistentDataPath { get; set; } = Environment.CurrentDirectory;
    }

    /// <summary>
    /// Integers kept as key=value lines in PlayerPrefs.txt in the data folder; Save writes them.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static string loadedFrom;
        private static Dictionary<string, int> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, int> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => $"{p.Key}={p.Value}"));
    }

    /// <summary>
    /// Resumes a coroutine after the given seconds of scaled time.
    /// </summary>
    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Resumes a coroutine after the given seconds of unscaled time.
    /// </summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }
    }

    /// <summary>
    /// Marks a field that scene loading fills.
    /// </summary>
    public class SerializeField : Attribute { }

    /// <summary>
    /// Hides a field from the inspector.
    /// </summary>
    public class HideInInspector : Attribute { }

    /// <summary>
    /// A heading above fields in the inspector.
    /// </summary>
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>
    /// Puts a method in the inspector's context menu.
    /// </summary>
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
