// Stand-in for Unity's Time, Input, Screen, Application and PlayerPrefs. The host feeds the mouse through Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset() { timeScale = 1f; deltaTime = 0f; time = 0f; frameCount = 0; }
    }

    public static class Input
    {
        static bool down, up;
        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>The host presses the button; it reads as down during the next frame.</summary>
        public static void Press(Vector3 position) { mousePosition = position; down = true; }
        /// <summary>The host releases the button; it reads as up during the next frame.</summary>
        public static void Release(Vector3 position) { mousePosition = position; up = true; }

        internal static void EndFrame() { down = up = false; }
        internal static void Reset() { down = up = false; mousePosition = Vector3.zero; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;
    }

    /// <summary>Integer preferences kept in a text file (one "key value" a line), written at every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string path = "playerprefs.txt";

        /// <summary>The file the preferences live in; set by the host before the game starts.</summary>
        public static string FilePath { get => path; set { path = value; values = null; } }

        internal static void Reload() { values = null; }

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int i = line.LastIndexOf(' ');
                    if (i > 0 && int.TryParse(line.Substring(i + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v)) values[line.Substring(0, i)] = v;
                }
            return values;
        }

        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in values) lines.Add(kv.Key + " " + kv.Value.ToString(CultureInfo.InvariantCulture));
            File.WriteAllLines(path, lines);
        }
    }
}
