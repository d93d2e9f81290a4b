// Stand-in for Unity's engine: Time, Input, Application, Debug and PlayerPrefs (kept in a text file under EngineHost.PersistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>模拟时钟, 由 EngineHost.Frame 推进</summary>
    public sealed class Time
    {
        internal static float s_Time, s_DeltaTime, s_Realtime;
        internal static float s_TimeScale = 1;
        internal static int s_FrameCount;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float realtimeSinceStartup { get { return s_Realtime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>按键由宿主 Input.SetKey 喂入; 没有触摸</summary>
    public sealed class Input
    {
        internal static readonly HashSet<string> s_Keys = new HashSet<string>();

        public static void SetKey(string key, bool down)
        {
            if (down) s_Keys.Add(key);
            else s_Keys.Remove(key);
        }

        /// <summary>
        /// Any string is accepted here, and a key counts as down only if SetKey added it. Unity's
        /// GetKey throws for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name) { return s_Keys.Contains(name); }
        public static bool anyKey { get { return s_Keys.Count > 0; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }

    public sealed class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        /// <summary>
        /// Quit here only sets a flag on EngineHost and does not end the program itself. In a Unity
        /// player build, Quit closes the application.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public sealed class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>每次 Set 都把全部键值写回 PersistentDataPath/PlayerPrefs.txt (每行: 键 类型 值, 以制表符分隔, 键和值按 URI 转义)</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return s_Values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    string v = Uri.UnescapeDataString(p[2]);
                    s_Values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                        : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
                return s_Values;
            }
        }

        internal static void Forget() { s_Values = null; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is T ? (T)v : defaultValue;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(type).Append('\t')
                  .Append(Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
            }
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }
    }
}
