// Stand-in for the Unity engine: time, input, settings, logging and resources, driven by the Host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, realtime;

        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)now; } }
        public static float realtimeSinceStartup { get { return (float)realtime; } }
        public static float timeScale { get; set; } = 1;
    }

    public static class Application
    {
        public static bool isPlaying { get { return !Host.editMode; } }
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Input
    {
        internal static bool leftButton;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 can read as held; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && leftButton; }

        public static float GetAxis(string axisName)
        {
            // A name that was never set reads 0 here, and GetButton gives false for one; Unity
            // throws ArgumentException for axes and buttons that are not set up.
            axes.TryGetValue(axisName, out float value);
            return value;
        }

        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
    }

    /// <summary>Kept in memory, across scene loads.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }

        public static void Save()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    /// <summary>Draws nothing.</summary>
    public static class GUI
    {
        public static int depth { get; set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public static class Resources
    {
        /// <summary>Finds a file, whatever its extension, under a Resources folder beside the program; its
        /// path is matched without regard to case. Null when there is none.</summary>
        static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                string relative = Path.GetRelativePath(folder, file).Replace('\\', '/');
                string withoutExtension = Path.ChangeExtension(relative, null);
                if (string.Equals(withoutExtension, path, StringComparison.OrdinalIgnoreCase))
                {
                    // Every match becomes an AudioClip, so Load<T> for any type an AudioClip
                    // cannot be cast to gives null; Unity loads each asset as its own type.
                    return new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    /// <summary>There is no Java here: calls go nowhere.</summary>
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
        }
    }
}
