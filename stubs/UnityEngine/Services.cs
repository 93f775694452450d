// Stand-in for Unity's engine services (UnityEngine): Time, Input as the host sets it, Debug's log,
// PlayerPrefs (kept in memory, written to a file the host names), Resources (assets the host registers),
// Application, Screen, SystemInfo, WWW.EscapeURL and Shader globals.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset() { timeScale = 1f; deltaTime = time = unscaledDeltaTime = unscaledTime = 0f; frameCount = 0; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // deltaTime is the host's step times timeScale with no upper limit, while Unity caps
            // it at Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    /// <summary>Input for one frame; the host sets it before the frame and it is cleared after.</summary>
    public static class Input
    {
        static bool held, pressedThisFrame;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        static float mouseX;

        /// <summary>
        /// Only button 0 is modelled; any other button reads as not pressed, while Unity reports
        /// buttons 1 and 2 as well.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressedThisFrame; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Every axis but "Mouse X" reads 0 here, whereas Unity returns input for each axis its
        /// input settings define.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouseX : 0f; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        // Host side
        public static void SetMouseButton(bool down) { pressedThisFrame = down && !held; held = down; }
        public static void PressKey(KeyCode key) { keys.Add(key); }
        public static void MoveMouse(float dx) { mouseX = dx; }
        public static void AddTouch(Touch touch) { touches.Add(touch); }

        internal static void EndFrame() { pressedThisFrame = false; keys.Clear(); touches.Clear(); mouseX = 0f; }
    }

    /// <summary>The log goes to Debug.lines and, when the host names one, to a file.</summary>
    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();
        public static string logFile;

        static void Write(string text)
        {
            lines.Add(text);
            if (logFile != null) File.AppendAllText(logFile, text + Environment.NewLine);
        }
        public static void Log(object message) { Write(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Write("Exception: " + e); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string file;

        /// <summary>Host side: reads the file, and Save writes it from then on.</summary>
        public static void UseFile(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                prefs[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
        }

        internal static void Reset() { prefs.Clear(); file = null; }

        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }

        public static void Save()
        {
            // Without UseFile nothing is written, and only Save writes. Unity also writes the
            // prefs to disk when the application quits, which Quit does not do here.
            if (file == null) return;
            File.WriteAllLines(file, prefs.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        /// <summary>Host side: registers an asset under a path such as "CarsData/Car".</summary>
        public static void Add(string path, Object asset) { assets.Add(new KeyValuePair<string, Object>(path, asset)); }
        internal static void Reset() { assets.Clear(); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return assets.Where(a => a.Key == path && systemTypeInstance.IsInstanceOfType(a.Value)).Select(a => a.Value).FirstOrDefault();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = path.TrimEnd('/') + "/";
            return assets.Where(a => a.Key.StartsWith(folder) && systemTypeInstance.IsInstanceOfType(a.Value)).Select(a => a.Value).ToArray();
        }
    }

    public static class Application
    {
        /// <summary>Host side: the last URL opened, and whether Quit was called.</summary>
        public static string openedURL;
        public static bool quitRequested;

        public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL " + url); }
        public static void Quit() { quitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 by 720 whatever the window, whereas Unity reports the current screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Console"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public class WWW
    {
        // URL encoding with spaces as '+'.
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, float> globals = new Dictionary<int, float>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
        public static void SetGlobalFloat(int nameID, float value) { globals[nameID] = value; }
        public static void SetGlobalFloat(string name, float value) { globals[PropertyToID(name)] = value; }
        public static float GetGlobalFloat(string name) { return globals.TryGetValue(PropertyToID(name), out float v) ? v : 0f; }
    }
}
