// Stand-in for Unity's engine (GameObject): a plain headless replacement, not Unity itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Loop.objects.Add(this);
            // Every object here gets a RectTransform as its transform, while Unity gives a plain
            // Transform to an object not made for UI.
            tr = (Transform)Attach(new RectTransform());
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && ((object)tr.parent == null || tr.parent.go.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Loop.SyncTree(this);
        }

        internal Component Attach(Component c) { c.go = this; components.Add(c); return c; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        internal Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type, true));
            Loop.Created(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(tr, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list)
        {
            if (!t.go.activeInHierarchy) return;
            foreach (var c in t.go.components) if (c is T x && !c.destroyed) list.Add(x);
            foreach (var child in t.children) Collect(child, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parent)
                if (t.go.activeInHierarchy) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
    }
}
