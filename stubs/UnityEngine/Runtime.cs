// Stand-in for Unity's runtime services: time, application, screen, input, logging, PlayerPrefs (kept in a
// JSON file), Resources (loaded from the Resources folder beside the build and from registered prefabs),
// cameras, immediate-mode GUI labels and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        internal static float unscaledTime;
        internal static int frameCount;
    }

    public enum RuntimePlatform { OSXEditor, LinuxPlayer }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Always reports LinuxPlayer, whereas Unity reports the platform the build actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Only writes the address to standard output; Unity opens it with the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("open url: " + url); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size in this stub, unlike Unity, which reports the current screen or window size
        /// in pixels.
        /// </summary>
        public static int width { get { return 1334; } }
        public static int height { get { return 750; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum KeyCode { H, S, U, W }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.s_KeysDown.Contains(key); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> s_Values;
        internal static string s_Path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.json";

        static Dictionary<string, int> Values
        {
            get
            {
                if (s_Values == null)
                    s_Values = File.Exists(s_Path)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(s_Path))
                        : new Dictionary<string, int>();
                return s_Values;
            }
        }
        internal static void Reload() { s_Values = null; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void Save() { File.WriteAllText(s_Path, JsonSerializer.Serialize(Values)); }
    }

    public sealed class Sprite : Object
    {
        internal Rect m_Rect;
        public Rect rect { get { return m_Rect; } }
    }

    public sealed class AudioClip : Object
    {
        internal float m_Length;
        public float length { get { return m_Length; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { IncludeFields = true };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object Load(string path, Type type)
        {
            Object o;
            if (s_Cache.TryGetValue(path, out o)) return o;
            o = Host.LoadPrefab(path);
            if ((object)o == null)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".json"))
                    o = (Object)JsonSerializer.Deserialize(File.ReadAllText(file + ".json"), type, s_Json);
                else if (File.Exists(file + ".png"))
                {
                    // Width and height stand big-endian at bytes 16 and 20 of a PNG.
                    byte[] b = File.ReadAllBytes(file + ".png");
                    o = new Sprite { m_Rect = new Rect(0, 0, BigEndian(b, 16), BigEndian(b, 20)) };
                }
                else if (File.Exists(file + ".wav"))
                    o = new AudioClip { m_Length = WavLength(File.ReadAllBytes(file + ".wav")) };
                if ((object)o == null) return null;
                o.m_Name = Path.GetFileName(path);
            }
            s_Cache[path] = o;
            return o;
        }

        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

        // Seconds of sound: the data chunk's size over the fmt chunk's byte rate.
        static float WavLength(byte[] b)
        {
            int byteRate = 1, i = 12;
            while (i + 8 <= b.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
                if (id == "data") return (float)size / byteRate;
                i += 8 + size;
            }
            return 0;
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in Host.ActiveObjects())
                {
                    var c = go.GetComponent<Camera>();
                    if (go.m_Tag == "MainCamera" && c != null && c.enabled) return c;
                }
                return null;
            }
        }
    }

    public class GUIStyle { }

    public static class GUILayout
    {
        /// <summary>
        /// Empty body: unlike Unity, no area is laid out.
        /// </summary>
        public static void BeginArea(Rect screenRect, string text, string style) { }
        public static void EndArea() { }
        public static void Space(float pixels) { }
        /// <summary>
        /// Only records the text for Host and ignores the style, whereas Unity lays out and draws
        /// the label.
        /// </summary>
        public static void Label(string text, GUIStyle style) { Host.s_GuiLabels.Add(text); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.s_PendingScene = sceneName; }
    }
}
