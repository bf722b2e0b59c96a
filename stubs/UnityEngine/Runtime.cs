// Stand-in for Unity's engine: Time, Application, Screen, PlayerPrefs, Debug, Input, LayerMask, Resources.
// Time is simulated and advanced by EngineHost; PlayerPrefs live in memory; Input is what the host sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, realtimeSinceStartup, timeSinceLevelLoad, unscaledDeltaTime;
        public static float fixedDeltaTime = EngineHost.FrameTime;
        public static int frameCount;
        public static float timeScale = 1;
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = timeSinceLevelLoad = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1; }
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = EngineHost.FrameTime;
            deltaTime = EngineHost.FrameTime * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            realtimeSinceStartup += EngineHost.FrameTime;
        }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static int loadedLevel;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
        public static bool isLoadingLevel { get { return EngineHost.pendingAsync != null || EngineHost.pendingLevel != null; } }
        public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            if (!EngineHost.HasLevel(name)) { EngineHost.Load(name); return null; }
            return EngineHost.pendingAsync = new AsyncOperation(name);
        }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    // A level loading in the background: progress rises each frame to 0.9, then the level is loaded.
    public class AsyncOperation : YieldInstruction
    {
        readonly string level;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
        public int priority;
        internal AsyncOperation(string level) { this.level = level; }
        internal void Step()
        {
            if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.1f); return; }
            if (!allowSceneActivation) return;
            EngineHost.pendingAsync = null;
            EngineHost.Load(level);
            progress = 1; isDone = true;
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen = true, showCursor = true;
        internal static void Reset() { width = 1280; height = 720; fullScreen = true; showCursor = true; }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T def) { object v; return prefs.TryGetValue(key, out v) && v is T t ? t : def; }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int def) { return Get(key, def); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float def) { return Get(key, def); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string def) { return Get(key, def); }
        public static void SetInt(string key, int v) { prefs[key] = v; }
        public static void SetFloat(string key, float v) { prefs[key] = v; }
        public static void SetString(string key, string v) { prefs[key] = v; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Log.Add("" + message); }
        public static void LogWarning(object message) { EngineHost.Log.Add("Warning: " + message); }
        public static void LogError(object message) { EngineHost.Log.Add("Error: " + message); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow, LeftShift, RightShift,
        LeftControl, RightControl, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0, Mouse1, Mouse2,
        PageUp, PageDown
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), released = new HashSet<string>();
        public static Vector3 mousePosition;
        internal static void Reset() { axes.Clear(); held.Clear(); pressed.Clear(); released.Clear(); mousePosition = Vector3.zero; }
        internal static void Set(string name, bool down)
        {
            if (down && held.Add(name)) pressed.Add(name);
            if (!down && held.Remove(name)) released.Add(name);
        }
        internal static void EndFrame() { pressed.Clear(); released.Clear(); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static bool GetKey(KeyCode k) { return held.Contains(k.ToString()); }
        public static bool GetKeyDown(KeyCode k) { return pressed.Contains(k.ToString()); }
        public static bool GetKeyUp(KeyCode k) { return released.Contains(k.ToString()); }
        public static bool GetButton(string b) { return held.Contains(b); }
        public static bool GetButtonDown(string b) { return pressed.Contains(b); }
        public static bool GetButtonUp(string b) { return released.Contains(b); }
        public static bool GetMouseButton(int i) { return held.Contains("Mouse" + i); }
        public static bool anyKey { get { return held.Count > 0; } }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Tutorials" };
        public int value;
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public class TextAsset : Object
    {
        public string text;
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    // Loads text assets shipped beside the program in Resources/<path>.txt (or .json, .bytes).
    public static class Resources
    {
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".txt", ".json", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
