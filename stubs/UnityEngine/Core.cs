// Engine stand-in: Time (scaled), Debug (standard output), Application, PlayerPrefs (kept in a file
// under persistentDataPath) and Input (nothing pressed unless the host says so).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount => World.frame;

        public static float timeScale
        {
            get { return scale; }
            // Only negative values are refused here; Unity also refuses values above 100.
            set { if (value < 0f) Debug.LogError("Time.timeScale is out of range."); else scale = value; }
        }

        internal static void Advance(float dt)
        {
            deltaTime = dt * scale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void LevelLoaded() => timeSinceLevelLoad = 0f;
        internal static void Reset() { scale = 1f; deltaTime = time = timeSinceLevelLoad = 0f; }
    }

    public static class Debug
    {
        internal static readonly List<string> Lines = new List<string>();

        static void Write(string line)
        {
            lock (Lines) Lines.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception exception) => Write("Exception: " + exception);
        /// <summary>
        /// Draws nothing here; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static string productName { get; internal set; } = "Game";
        public static string identifier { get; internal set; } = "com.example.game";

        /// <summary>GAME_DATA_PATH when set, else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Belderix", productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only logs the address here; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                var file = File;
                if (values != null && loadedFrom == file) return values;
                values = new Dictionary<string, string>();
                loadedFrom = file;
                if (System.IO.File.Exists(file))
                    foreach (var line in System.IO.File.ReadAllLines(file))
                    {
                        var cut = line.IndexOf('\t');
                        if (cut > 0) values[Uri.UnescapeDataString(line.Substring(0, cut))] = Uri.UnescapeDataString(line.Substring(cut + 1));
                    }
                return values;
            }
        }

        static void Set(string key, string typedValue)
        {
            Values[key] = typedValue;
            // Writes the whole file at every set here; Unity writes to disk only on Save or when
            // the application quits.
            Save();
        }

        static bool TryGet(string key, char type, out string value)
        {
            value = null;
            if (!Values.TryGetValue(key, out var stored) || stored[0] != type) return false;
            value = stored.Substring(1);
            return true;
        }

        public static void Save() =>
            System.IO.File.WriteAllLines(File, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));

        public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s" + value);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => TryGet(key, 'i', out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => TryGet(key, 'f', out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => TryGet(key, 's', out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); Save(); }

        /// <summary>Drops what is held in memory, so the next read comes from the file (a new program run).</summary>
        internal static void Forget() => values = null;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, T = 116 }

    public static class Input
    {
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) => false; // no keyboard
        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out var v) ? v : 0f;
    }
}
