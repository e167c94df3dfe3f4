// Stand-in for Unity's engine (its serializer's rules, as Instantiate and the host's Fill use them): a plain headless replacement, not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly HashSet<Type> core = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>(), stubCache = new Dictionary<Type, FieldInfo[]>();
        static readonly object Keep = new object();

        static bool Stub(Type t) { return t.Assembly == typeof(Object).Assembly; }

        /// <summary>Fields Unity's serializer keeps: public or [SerializeField], not [NonSerialized], static, const or readonly.
        /// With <paramref name="stubState"/>, all instance fields of the stand-in's own classes too (their state survives Instantiate).</summary>
        internal static FieldInfo[] Fields(Type type, bool stubState)
        {
            var c = stubState ? stubCache : cache;
            if (c.TryGetValue(type, out var result)) return result;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && !core.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType, true) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || stubState && Stub(t))) list.Add(f);
            return c[type] = list.ToArray();
        }

        /// <summary>A [Serializable] class of the game or the stand-in (not a system type or delegate).</summary>
        static bool Plain(Type t) { return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && !t.IsAbstract; }

        /// <summary>Types Unity's serializer writes: values, strings, engine objects, [Serializable] classes, and arrays or lists of those.</summary>
        static bool Serializable(Type t, bool container)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t)) return true;
            if (!container) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
            return IsList(t) && Serializable(t.GetGenericArguments()[0], false);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static object New(Type t) { return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t); }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            // Here an engine object that is neither a GameObject nor a component is copied with
            // MemberwiseClone, so its lists and class instances stay shared with the original.
            // Unity's Instantiate copies their serialized data instead.
            if (!(original is GameObject) && !(original is Component)) { var a = original.Copy(); a.name = original.name + "(Clone)"; return a; }
            var source = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var created = new List<Component>();
            var copy = Shell(source, map, created);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                {
                    if (c is Behaviour b) ((Behaviour)pair.Value)._enabled = b._enabled;
                    CopyFields(c, pair.Value, c.GetType(), map, 0);
                }
            if ((object)parent != null)
            {
                copy.tr.parentTr = parent;
                parent.children.Add(copy.tr);
                // Only the world position is kept in this stub, while Unity's worldPositionStays
                // also keeps the world rotation and scale.
                if (worldPositionStays) copy.tr.position = source.tr.position;
            }
            Loop.Created(created, copy);
            return map[original];
        }

        static GameObject Shell(GameObject source, Dictionary<Object, Object> map, List<Component> created)
        {
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            map[source.tr] = go.tr;
            var s = (RectTransform)source.tr;
            var t = (RectTransform)go.tr;
            t.local = s.local; t.scale = s.scale; t.euler = s.euler;
            t.anchorMin = s.anchorMin; t.anchorMax = s.anchorMax; t.pivot = s.pivot; t.sizeDelta = s.sizeDelta;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed) { var n = go.Attach((Component)Activator.CreateInstance(c.GetType(), true)); map[c] = n; created.Add(n); }
            foreach (var child in source.tr.children)
            {
                var g = Shell(child.go, map, created);
                g.tr.parentTr = go.tr;
                go.tr.children.Add(g.tr);
            }
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(type, true))
            {
                var v = Copy(f.GetValue(from), map, depth);
                if (v != Keep) f.SetValue(to, v);
            }
        }

        /// <summary>References into the copied hierarchy point at the copy; [Serializable] values, arrays and lists are copied; other values keep the new instance's own.</summary>
        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            var t = v.GetType();
            if (v is Array a)
            {
                var b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var x = Copy(a.GetValue(i), map, depth); b.SetValue(x == Keep ? null : x, i); }
                return b;
            }
            if (IsList(t))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { var x = Copy(e, map, depth); l.Add(x == Keep ? null : x); }
                return l;
            }
            if (!Plain(t) || depth >= 10) return Keep;
            var copy = New(t);
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }

        // ---- Host.Fill ----

        sealed class Filling
        {
            internal readonly List<KeyValuePair<GameObject, int>> queue = new List<KeyValuePair<GameObject, int>>();
            internal readonly List<Component> created = new List<Component>();
            internal readonly HashSet<object> seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
        }

        internal static void Fill(GameObject root)
        {
            var s = new Filling();
            Enqueue(s, root.tr, 0);
            for (int i = 0; i < s.queue.Count; i++)
                foreach (var c in s.queue[i].Key.components.ToArray()) FillObject(s, c, s.queue[i].Key, s.queue[i].Value, 0);
            foreach (var c in s.created) Loop.Created(c);
        }

        static void Enqueue(Filling s, Transform t, int depth)
        {
            s.queue.Add(new KeyValuePair<GameObject, int>(t.go, depth));
            foreach (var child in t.children) Enqueue(s, child, depth);
        }

        static void FillObject(Filling s, object target, GameObject go, int depth, int nest)
        {
            if (!s.seen.Add(target)) return;
            foreach (var f in Fields(target.GetType(), false))
            {
                var v = f.GetValue(target);
                if (v == null) { v = Blank(s, f.FieldType, f.Name, go, depth, nest, true); if (v != null) f.SetValue(target, v); }
                else if (v is IList list && !(v is Object))
                {
                    var e = v.GetType().IsArray ? v.GetType().GetElementType() : IsList(v.GetType()) ? v.GetType().GetGenericArguments()[0] : null;
                    if (e != null) for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null) list[i] = Blank(s, e, f.Name + " " + i, go, depth, nest, false);
                        else if (Plain(list[i].GetType()) && nest < 10) FillObject(s, list[i], go, depth, nest + 1);
                    }
                }
                else if (Plain(v.GetType()) && nest < 10) FillObject(s, v, go, depth, nest + 1);
            }
        }

        /// <summary>What Unity's serializer leaves in an unset field of this type.</summary>
        static object Blank(Filling s, Type t, string name, GameObject go, int depth, int nest, bool reuse)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            // Unity's serializer leaves an unset GameObject, component or other engine-object
            // field null. From here on this stub fills such a field instead: with a new child
            // object, with a component found on the object or an ancestor, or with a new instance.
            if (t == typeof(GameObject)) return depth < 8 ? Child(s, go, name, depth) : null;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (typeof(Transform).IsAssignableFrom(t))
                {
                    // A field named after the transform is the object's own one; other transforms (Directory, Vertical...) are children.
                    if (reuse && (name == "Transform" || name == t.Name)) return go.tr;
                    return depth < 8 ? Child(s, go, name, depth).tr : null;
                }
                // One on the same object; for the game's own components also one on an ancestor.
                if (reuse)
                    for (var p = go.tr; p != null; p = Stub(t) ? null : p.parentTr)
                        foreach (var c in p.go.components) if (t.IsInstanceOfType(c)) return c;
                if (t.IsAbstract || depth >= 8) return null;
                var n = Child(s, go, name, depth).Attach((Component)Activator.CreateInstance(t, true));
                s.created.Add(n);
                return n;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                var a = (Object)Activator.CreateInstance(t, true);
                a.name = name;
                return a;
            }
            if (Plain(t) && nest < 10) { var v = New(t); FillObject(s, v, go, depth, nest + 1); return v; }
            return null;
        }

        static GameObject Child(Filling s, GameObject parent, string name, int depth)
        {
            var g = new GameObject(name);
            g.tr.parentTr = parent.tr;
            parent.tr.children.Add(g.tr);
            s.queue.Add(new KeyValuePair<GameObject, int>(g, depth + 1));
            return g;
        }
    }
}
