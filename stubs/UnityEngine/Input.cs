// Stand-in for the Unity engine's input, immediate-mode GUI and PlayerPrefs: only the members the game's
// scripts and host/ call. host/ sets each frame's touches and keys; a touch also acts as the mouse, as on
// Unity's phones. GUI coordinates count from the top left, touches and screen points from the bottom left.
// What OnGUI draws is printed whenever a frame draws a different set than the frame before.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Space, Escape }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int fingerId;
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static KeyCode[] keys = new KeyCode[0];
        static Vector3 mouse;

        /// <summary>host/ sets what the player does in the coming frame.</summary>
        public static void SetFrame(Touch[] frameTouches, params KeyCode[] frameKeys)
        {
            current = frameTouches;
            keys = frameKeys;
            if (current.Length > 0) mouse = current[0].position;
        }

        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        public static Touch[] touches => (Touch[])current.Clone();
        public static Vector3 mousePosition => mouse;
        public static bool anyKey => current.Length > 0 || keys.Length > 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetButton(string buttonName) => buttonName == "Jump" ? keys.Contains(KeyCode.Space) : buttonName == "Fire1" && current.Length > 0;
        public static bool GetButtonDown(string buttonName) =>
            buttonName == "Jump" ? keys.Contains(KeyCode.Space) : buttonName == "Fire1" && current.Any(t => t.phase == TouchPhase.Began);
    }

    public static class GUI
    {
        static readonly List<string> drawn = new List<string>();
        static readonly HashSet<int> usedTouches = new HashSet<int>();
        static string lastFrame = "";

        internal static void Reset() => lastFrame = "";
        internal static void Begin() { drawn.Clear(); usedTouches.Clear(); }

        internal static void End()
        {
            string frame = string.Join("; ", drawn);
            if (frame != lastFrame) PlayerLoop.Say("[screen] " + (frame.Length > 0 ? frame : "(nothing drawn)"));
            lastFrame = frame;
        }

        static string Text(string s) => $"\"{s.Replace("\n", " / ")}\"";

        public static void DrawTexture(Rect position, Texture image) => drawn.Add("picture " + image?.name);
        public static void Label(Rect position, string text) => drawn.Add("label " + Text(text));
        public static void Box(Rect position, string text) => drawn.Add("box " + Text(text));
        public static bool Button(Rect position, Texture image) => Pressed(position, "picture " + image?.name);
        public static bool Button(Rect position, string text) => Pressed(position, Text(text));
        public static bool Button(Rect position, string text, GUIStyle style) => Pressed(position, Text(text));

        /// <summary>True in the frame a touch begins inside it; the first button a touch meets takes it.</summary>
        static bool Pressed(Rect position, string what)
        {
            Vector2 tap = position.center;
            drawn.Add($"button {what} (touch {tap.x:0} {Screen.height - tap.y:0})");
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                if (t.phase != TouchPhase.Began || usedTouches.Contains(i)) continue;
                if (!position.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) continue;
                usedTouches.Add(i);
                return true;
            }
            return false;
        }
    }

    /// <summary>Kept in a file, so that a later start sees what an earlier one saved.</summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == path) return values;
                loadedFrom = path;
                values = File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
                return values;
            }
        }

        // Each value is kept with its type's letter, so that a Get of another type gives the default, as in Unity.
        static string Get(string key, char type) =>
            Values.TryGetValue(key, out var v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;

        static void Set(string key, char type, string value)
        {
            Values[key] = type + value;
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);
    }
}
