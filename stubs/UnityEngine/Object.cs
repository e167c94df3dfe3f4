// Stand-in for Unity's engine (UnityEngine.Object): a plain headless replacement, not Unity itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public string name { get { return this is Component c && (object)c.go != null ? c.go.name : _name; } set { if (this is Component c && (object)c.go != null) c.go.name = value; else _name = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        internal Object Copy() { return (Object)MemberwiseClone(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Serializer.Clone(original, null, true); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Serializer.Clone(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Serializer.Clone(original, parent, worldPositionStays); }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj) { if (obj) Loop.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) Loop.DestroyNow(obj); }

        /// <summary>Components of type T on active live GameObjects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var go in Loop.objects.ToArray())
                if (go.activeInHierarchy) foreach (var c in go.components) if (c is T t) result.Add(t);
            return result.ToArray();
        }
    }
}
