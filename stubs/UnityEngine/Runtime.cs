// Stand-in for the Unity engine (not available here): Time on the host's fixed step, Input set by
// the host, Application (a phone build: not the editor), and PlayerPrefs kept in the file that the
// setting PLAYERPREFS_FILE names (in memory only when it is not set).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 second here, so deltaTime is constant, whereas Unity's
        /// deltaTime changes with each frame's real duration.
        /// </summary>
        public static float deltaTime { get { return StandInEngine.FrameTime; } }
        public static double timeAsDouble { get; private set; }
        public static float time { get { return (float)timeAsDouble; } }
        internal static void Advance(int frame) { timeAsDouble = frame * (double)StandInEngine.FrameTime; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static Vector3 nextMouse, lastMouse;
        static bool nextButton, button, buttonDown, buttonUp;
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>On a phone the pointer is a finger: one touch while it is down.</summary>
        public static int touchCount { get { return button ? 1 : 0; } }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 is ever pressed in this stub, so GetMouseButton(1) and (2) always return
        /// false; Unity reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && button; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && buttonUp; }

        /// <summary>"Mouse X" and "Mouse Y": the pointer's movement this frame, in pixels times 0.1.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return (mousePosition.x - lastMouse.x) * 0.1f;
            if (axisName == "Mouse Y") return (mousePosition.y - lastMouse.y) * 0.1f;
            // An axis name other than these two gives 0 here, whereas Unity throws for an axis
            // that is not set up in the input settings.
            return 0;
        }

        // Host side: what the user does before the next frame.
        public static void SetPointer(Vector2 screenPosition, bool pressed)
        {
            nextMouse = new Vector3(screenPosition.x, screenPosition.y, 0);
            nextButton = pressed;
        }

        public static void PressKey(KeyCode key) { nextKeys.Add(key); }

        internal static void BeginFrame()
        {
            lastMouse = mousePosition;
            mousePosition = nextMouse;
            buttonDown = nextButton && !button;
            buttonUp = !nextButton && button;
            button = nextButton;
            keysDown = new HashSet<KeyCode>(nextKeys);
            nextKeys.Clear();
        }

        internal static void Reset()
        {
            nextMouse = lastMouse = mousePosition = Vector3.zero;
            nextButton = button = buttonDown = buttonUp = false;
            nextKeys.Clear();
            keysDown.Clear();
            multiTouchEnabled = true;
        }
    }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37 }

    public static class Application
    {
        public static bool isEditor { get { return false; } }

        /// <summary>The phone would open its browser; the stand-in prints the address.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// <summary>Ends the host's run once the frame is over, after OnApplicationQuit.</summary>
        public static void Quit() { StandInEngine.quitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }

        internal static void Reload() { values = null; }

        static void Load()
        {
            values = new Dictionary<string, object>();
            string path = FilePath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[0] == "int") values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "float") values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        public static void Save()
        {
            string path = FilePath;
            if (string.IsNullOrEmpty(path)) return;
            var lines = Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Value is int i
                ? "int\t" + p.Key + "\t" + i.ToString(CultureInfo.InvariantCulture)
                : "float\t" + p.Key + "\t" + ((float)p.Value).ToString("R", CultureInfo.InvariantCulture));
            File.WriteAllLines(path + ".tmp", lines);
            File.Move(path + ".tmp", path, true);
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return Values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
    }
}
