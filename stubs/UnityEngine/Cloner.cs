// Stand-in for Unity's engine: Instantiate's copy of a whole hierarchy. Serialized fields (public or
// [SerializeField], and every field of the engine's own components) are copied; references to objects inside
// the copied hierarchy point at the copies; arrays, lists and [Serializable] classes are copied by value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

// Unity's copy follows the [Serializable] and [NonSerialized] marks, which .NET reads through obsolete members.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return CloneAsset(original);
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = Copy(src.transform, null, map).gameObject;
            copy.name = src.name + "(Clone)";
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            else { copy.transform.localPosition = src.transform.position; copy.transform.localRotation = src.transform.rotation; }
            copy.transform.localScale = src.transform.localScale;
            foreach (KeyValuePair<object, object> p in map)
                if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map);
            EngineHost.Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static Transform Copy(Transform t, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(t.name, false) { layer = t.gameObject.layer, tag = t.gameObject.tag };
            g.self = t.gameObject.activeSelf;
            map[t.gameObject] = g;
            foreach (Component c in t.gameObject.components)
            {
                if (c.destroyed) continue;
                Component n = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b) ((Behaviour)n).enabledRaw = b.enabled;
                map[c] = n;
            }
            Transform nt = g.transform;
            nt.localPosition = t.localPosition; nt.localRotation = t.localRotation; nt.localScale = t.localScale;
            nt._parent = parent;
            if (parent != null) parent.children.Add(nt);
            foreach (Transform child in t.children) if (!child.destroyed) Copy(child, nt, map);
            return nt;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour)
                 && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in type.GetFields(Flags))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !engine) continue;
                    // Fields behind auto-properties are copied here even without [SerializeField],
                    // unlike Unity, which serializes such a field only when it is marked [field:
                    // SerializeField].
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && !f.Name.Contains("k__BackingField")) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, Value(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) return true;
            // Nested collections, such as an array of arrays or a list of lists, pass these checks
            // and get copied, unlike Unity, which does not serialize them.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object mapped;
            if (v is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Value(e, map));
                return n;
            }
            if (v.GetType().IsValueType || !v.GetType().IsSerializable) return v;
            // The copy takes the value's own runtime type, so a subclass keeps its extra fields,
            // unlike Unity, which copies a plain [Serializable] field by its declared type.
            object copy = Activator.CreateInstance(v.GetType(), true);
            for (Type type = v.GetType(); type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(Flags))
                    if (!f.IsNotSerialized) f.SetValue(copy, Value(f.GetValue(v), map));
            return copy;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            for (Type type = original.GetType(); type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(Flags)) f.SetValue(copy, f.GetValue(original));
            copy.destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
