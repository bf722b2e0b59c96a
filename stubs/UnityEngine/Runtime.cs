// Stand-in for Unity's engine: Time, Application, Screen, PlayerPrefs, Debug, Input, LayerMask.
// Time is simulated and advanced by EngineHost; PlayerPrefs live in memory; Input is what the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, realtimeSinceStartup, timeSinceLevelLoad;
        public static int frameCount;
        public static float timeScale = 1;
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0; frameCount = 0; timeScale = 1; }
        internal static void Advance()
        {
            frameCount++;
            deltaTime = EngineHost.FrameTime * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            realtimeSinceStartup += EngineHost.FrameTime;
        }
    }

    public enum ThreadPriority { Low = 0, Normal = 2 }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static int loadedLevel;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
        public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            // An unknown level is loaded at once and null is returned; Unity's LoadLevelAsync
            // returns an AsyncOperation rather than null.
            if (!EngineHost.HasLevel(name)) { EngineHost.Load(name); return null; }
            return EngineHost.pendingAsync = new AsyncOperation(name);
        }
    }

    // A level loading in the background: progress rises each frame to 0.9, then the level is loaded.
    public class AsyncOperation : YieldInstruction
    {
        readonly string level;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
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
        public static bool showCursor = true;
        internal static void Reset() { width = 1280; height = 720; showCursor = true; }
        /// <summary>
        /// The full-screen flag is ignored here, while Unity's SetResolution also switches
        /// full-screen mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T def) { object v; return prefs.TryGetValue(key, out v) && v is T t ? t : def; }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int def) { return Get(key, def); }
        public static string GetString(string key, string def) { return Get(key, def); }
        public static void SetInt(string key, int v) { prefs[key] = v; }
        public static void SetString(string key, string v) { prefs[key] = v; }
        public static void DeleteAll() { prefs.Clear(); }
        /// <summary>
        /// Does nothing, as these prefs only live in memory; Unity writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Log.Add("" + message); }
        public static void LogError(object message) { EngineHost.Log.Add("Error: " + message); }
    }

    public enum KeyCode
    {
        Space, E, H, Q, PageUp, PageDown
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), released = new HashSet<string>();
        internal static void Reset() { axes.Clear(); held.Clear(); pressed.Clear(); released.Clear(); }
        internal static void Set(string name, bool down)
        {
            if (down && held.Add(name)) pressed.Add(name);
            if (!down && held.Remove(name)) released.Add(name);
        }
        internal static void EndFrame() { pressed.Clear(); released.Clear(); }
        /// <summary>
        /// Returns the value the host set with no smoothing, whereas Unity's GetAxis smooths
        /// keyboard axes over time.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static bool GetKey(KeyCode k) { return held.Contains(k.ToString()); }
        public static bool GetKeyDown(KeyCode k) { return pressed.Contains(k.ToString()); }
        public static bool GetKeyUp(KeyCode k) { return released.Contains(k.ToString()); }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Tutorials" };
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
