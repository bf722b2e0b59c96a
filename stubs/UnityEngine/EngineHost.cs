// Stand-in for Unity's engine: the host's part. EngineHost is this stand-in's own entry (not a Unity name):
// it holds the one static world, runs frames on simulated time, loads levels through builders the host
// registers, and clears everything for the next run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;
        static List<GameObject> world = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        static List<string> levelOrder = new List<string>();
        internal static string pendingLevel;
        internal static AsyncOperation pendingAsync;
        static bool inFrame;

        public static readonly List<string> Log = new List<string>();

        public static void Reset()
        {
            foreach (GameObject go in world.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            world.Clear(); coroutines.Clear(); doomed.Clear(); levels.Clear(); levelOrder.Clear(); Log.Clear();
            pendingLevel = null; pendingAsync = null; inFrame = false;
            Time.Reset(); PlayerPrefs.DeleteAll(); Input.Reset(); Screen.Reset();
            Application.loadedLevelName = ""; Application.loadedLevel = 0;
        }

        public static void RegisterLevel(string name, Action build)
        {
            levels[name] = build;
            if (!levelOrder.Contains(name)) levelOrder.Add(name);
        }

        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void SetKey(KeyCode key, bool down) { Input.Set(key.ToString(), down); }

        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds - FrameTime * 0.5f;
            while (Time.time < end) RunFrames(1);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        static void Frame()
        {
            inFrame = true;
            Time.Advance();
            Each(mb => { if (!mb.started) { mb.started = true; Messages.Call(mb, "Start", null); } }, true);
            // FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed
            // timestep, so one of its frames can hold no call or several.
            Each(mb => Messages.Call(mb, "FixedUpdate", null));
            Each(mb => Messages.Call(mb, "Update", null));
            Resume(false);
            Each(mb => Messages.Call(mb, "LateUpdate", null));
            Resume(true);
            Input.EndFrame();
            foreach (var d in doomed.ToArray())
                if (d.Value <= Time.time) { doomed.Remove(d); if (d.Key) DestroyNow(d.Key); }
            inFrame = false;
            if (pendingAsync != null) pendingAsync.Step();
            if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; Load(l); }
        }

        static void Each(Action<MonoBehaviour> call, bool startPhase = false)
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in world.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) all.Add(mb);
            foreach (MonoBehaviour mb in all)
                if (mb && mb.enabled && mb.gameObject.activeInHierarchy && (mb.started || startPhase)) call(mb);
        }

        internal static IEnumerable<GameObject> Objects() { return world.ToArray(); }
        internal static void Register(GameObject go) { world.Add(go); }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake", null); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnEnable", null);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled) Messages.Call(mb, "OnDisable", null);
                    StopCoroutines(mb, r => true);
                }
            foreach (Transform t in go.transform.children.ToArray()) Deactivate(t.gameObject);
        }

        internal static void QueueDestroy(Object o, float at)
        {
            // Outside a frame, a Destroy that is already due happens at once; Unity always waits
            // until after the current Update loop.
            if (!inFrame && at <= Time.time) { DestroyNow(o); return; }
            doomed.Add(new KeyValuePair<Object, float>(o, at));
        }

        /// <summary>
        /// Destroying a Transform here destroys its whole GameObject, whereas Unity refuses to
        /// destroy a Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Component c in go.components.ToArray()) Kill(c);
                go.destroyed = true;
                Transform p = go.transform._parent;
                if (p != null) p.children.Remove(go.transform);
                world.Remove(go);
            }
            else if (o is Transform) DestroyNow(((Transform)o).gameObject);
            else if (o is Component c)
            {
                if (c is Behaviour b && c.gameObject.activeInHierarchy && c is MonoBehaviour mb && mb.awoken && b.enabled)
                    Messages.Call(mb, "OnDisable", null);
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, r => true);
                if (mb.awoken) Messages.Call(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // Coroutines: run to the first yield at once, then resumed each frame.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.done) return;
            if (!co.routine.MoveNext()) { Finish(co); return; }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
            else if (co.wait is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested);
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                object w = co.wait;
                bool ready = endOfFrame ? w is WaitForEndOfFrame
                    : !(w is WaitForEndOfFrame) && (w is WaitForSeconds ? Time.time >= co.until - 1e-5f
                    : w is Coroutine c ? c.done : w is AsyncOperation a ? a.isDone : w is WWW www ? www.Wait() : true);
                if (ready) Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.owner == (object)mb && match(co)) Finish(co);
        }

        // Levels: what DontDestroyOnLoad did not keep goes, the builder makes the new level, then OnLevelWasLoaded.
        internal static void RequestLevel(string name)
        {
            if (inFrame) pendingLevel = name; else Load(name);
        }

        internal static bool HasLevel(string name) { return name != null && levels.ContainsKey(name); }

        internal static void Load(string name)
        {
            Action build;
            if (name == null || !levels.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in world.ToArray())
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            Application.loadedLevelName = name;
            // Levels are numbered in the order they were first registered, where Unity numbers
            // them by their place in the build settings.
            Application.loadedLevel = levelOrder.IndexOf(name);
            build();
            foreach (GameObject go in world.ToArray())
                if (go.activeInHierarchy) go.SendMessage("OnLevelWasLoaded", Application.loadedLevel, SendMessageOptions.DontRequireReceiver);
        }
    }
}
