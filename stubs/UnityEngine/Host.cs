// Unity 引擎的替身（stand-in）：时间、输入、屏幕、日志。屏幕就是标准输出；键盘和鼠标由主机设置。
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        //主机每帧设置
        public static float deltaTime;
        public static float smoothDeltaTime;
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly bool[] held = new bool[3], up = new bool[3];
        internal static Vector3? click;

        public static float GetAxis(string axisName) { float value; axes.TryGetValue(axisName, out value); return value; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }

        //主机一侧：像键盘和鼠标那样设置
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        /// <summary>
        /// up stays true until the next SetMouseButton call, whereas Unity's GetMouseButtonUp is
        /// true only in the frame of release.
        /// </summary>
        public static void SetMouseButton(int button, bool down) { up[button] = held[button] && !down; held[button] = down; }
        public static void Click(float x, float y) { click = new Vector3(x, y, 0); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class GUI
    {
        //主机点在按钮里面时返回一次 true
        public static bool Button(Rect position, string text)
        {
            Vector3? c = Input.click;
            if (c == null || c.Value.x < position.x || c.Value.x >= position.x + position.width || c.Value.y < position.y || c.Value.y >= position.y + position.height)
            {
                return false;
            }
            Input.click = null;
            return true;
        }
    }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        /// <summary>
        /// Prints the text to standard output and ignores the style and options.
        /// </summary>
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Console.WriteLine(text); }
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static LogCallback logMessageReceived;
        public static int targetFrameRate;
        /// <summary>
        /// A writable field under the temp folder, whereas Unity's persistentDataPath is read-only.
        /// </summary>
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "persistentDataPath")).FullName;
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        private static void Write(object message, LogType type)
        {
            Console.WriteLine(message);
            Application.logMessageReceived?.Invoke(Convert.ToString(message), new System.Diagnostics.StackTrace(2).ToString(), type);
        }
    }
}
