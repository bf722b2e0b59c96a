// Stand-in for Unity's engine: MonoBehaviour, coroutines, yield instructions and the message lookup by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Has no StopCoroutine, Invoke or other MonoBehaviour members beyond StartCoroutine and print,
    /// unlike Unity's class.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal bool done;
    }

    // Finds a message or lifecycle method by name on the most derived type that declares it.
    static class Messages
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + ":" + withArg;
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                MethodInfo any = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethod || m.GetParameters().Length > 1) continue;
                    if ((m.GetParameters().Length == 1) == withArg) { found = m; break; }
                    any = any ?? m;
                }
                found = found ?? any;
            }
            cache[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name, arg != null);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { arg != null && !pt.IsInstanceOfType(arg) ? Convert.ChangeType(arg, pt) : arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            object result;
            // An exception from a message stops the whole frame here, where Unity logs it and goes
            // on calling the other scripts.
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
            return true;
        }
    }
}
