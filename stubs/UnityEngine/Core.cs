// Stand-in for the Unity engine (not Unity): Time, Input (set by the example or a test),
// PlayerPrefs (typed, in memory), Debug, Application, Cursor, Screen, RenderSettings and the
// SceneManager (scenes are code registered by name on EngineLoop).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        internal static bool inFixedStep;
        static float frameDelta, unscaledDelta;
        public static float time { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => inFixedStep ? fixedUnscaledDeltaTime : unscaledDelta;
        public static float fixedUnscaledDeltaTime => scale > 0f ? fixedDeltaTime / scale : fixedDeltaTime;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        internal static void BeginFrame(float dt)
        {
            unscaledDelta = dt;
            frameDelta = dt * scale;
            time += frameDelta;
        }
        internal static void ResetClock()
        {
            scale = 1f; time = 0f; frameDelta = 0f; unscaledDelta = 0f;
            fixedDeltaTime = 0.02f; inFixedStep = false;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
    }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>Input that the example or a test sets: held buttons and keys, axes, touches and the mouse.
    /// A press is seen as "down" on the first frame that it is held, and "up" on the first frame after it is let go.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), heldLast = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition;

        // setters used by the host (example or tests)
        public static void SetButton(string name, bool pressed) { if (pressed) held.Add(name); else held.Remove(name); }
        public static void SetKey(KeyCode key, bool pressed) => SetButton("key:" + key, pressed);
        public static void SetAxis(string name, float value) { axes[name] = value; }
        internal static void ResetAll() { held.Clear(); heldLast.Clear(); down.Clear(); up.Clear(); axes.Clear(); touchList.Clear(); mousePosition = Vector3.zero; }
        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var h in held) if (!heldLast.Contains(h)) down.Add(h);
            foreach (var h in heldLast) if (!held.Contains(h)) up.Add(h);
            heldLast.Clear(); heldLast.UnionWith(held);
        }

        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static bool GetKey(KeyCode key) => held.Contains("key:" + key);
        public static bool GetKeyDown(KeyCode key) => down.Contains("key:" + key);
        public static bool GetKeyUp(KeyCode key) => up.Contains("key:" + key);
        public static bool GetKey(string key) => GetKey(Parse(key));
        public static bool GetKeyDown(string key) => GetKeyDown(Parse(key));
        public static bool GetKeyUp(string key) => GetKeyUp(Parse(key));
        // Unity's key names: "a", "1", "up", "left shift", "space", "mouse 0", ...
        static KeyCode Parse(string key) => key switch
        {
            "up" => KeyCode.UpArrow, "down" => KeyCode.DownArrow, "left" => KeyCode.LeftArrow, "right" => KeyCode.RightArrow,
            _ when key.Length == 1 && char.IsDigit(key[0]) => KeyCode.Alpha0 + (key[0] - '0'),
            _ => Enum.TryParse<KeyCode>(key.Replace(" ", ""), true, out var k) ? k : KeyCode.None,
        };
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) { float v = GetAxis(name); return v > 0 ? 1f : v < 0 ? -1f : 0f; }
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static Touch[] touches => touchList.ToArray();
        public static int touchCount => touchList.Count;
    }

    /// <summary>Typed preferences kept in memory: a missing key or one of another type gives the default, as in Unity.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static IReadOnlyDictionary<string, object> All => values;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
        public static void Save() { }
    }

    public static class Debug
    {
        /// <summary>Every line logged since the last reset.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>When set, Log lines are also written to the console.</summary>
        public static bool Echo;
        public static void Log(object message) { Logs.Add(message?.ToString()); if (Echo) Console.WriteLine(message); }
        public static void LogWarning(object message) { Logs.Add("Warning: " + message); if (Echo) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Logs.Add("Error: " + message); Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Logs.Add("Exception: " + e); Console.Error.WriteLine(e); }
    }

    public static class Application
    {
        public static bool QuitRequested { get; private set; }
        public static void Quit() { QuitRequested = true; }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>Holds the render settings set; nothing is drawn.</summary>
    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        internal static void ResetAll() { skybox = null; fog = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex => 0;
        public bool IsValid() => !string.IsNullOrEmpty(name);
    }

    public static class SceneManager
    {
        internal static string active = "";
        public static Scene GetActiveScene() => new Scene { name = active };
        /// <summary>Ends the current scene's objects at the end of the frame (at once outside a frame) and builds the scene registered under this name.</summary>
        public static void LoadScene(string sceneName) => EngineLoop.RequestScene(sceneName);
    }
}
