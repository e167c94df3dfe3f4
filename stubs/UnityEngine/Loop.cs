// Stand-in for Unity's engine (the player loop: object registry, messages, coroutines, destruction): a plain headless replacement, not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal Coroutine handle = new Coroutine();
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool waiting, stopped;
        internal object wait;
        internal int frame;
        internal float until;
    }

    internal static class Loop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static List<Component> pending; // set while a scene builder runs

        // ---- messages and active state ----

        static void Call(MonoBehaviour m, string message)
        {
            var key = new KeyValuePair<Type, string>(m.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = m.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method == null) return;
            // A message declared to return IEnumerator, such as Start, is only called here and its
            // enumerator dropped, while Unity runs it as a coroutine.
            try { method.Invoke(m, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Register(Component c) { if (c is MonoBehaviour m) behaviours.Add(m); }

        /// <summary>A component was added: Awake/OnEnable now, or after the scene builder returns.</summary>
        internal static void Created(Component c)
        {
            Register(c);
            if (pending != null) pending.Add(c); else Sync(c);
        }

        internal static void Created(List<Component> list, GameObject root)
        {
            foreach (var c in list) Register(c);
            if (pending != null) pending.AddRange(list); else SyncTree(root);
        }

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable in line with its active state.</summary>
        internal static void Sync(Component c)
        {
            if (pending != null || !(c is MonoBehaviour m) || m.destroyed || (object)m.go == null) return;
            if (m.go.activeInHierarchy && !m.awoken) { m.awoken = true; Call(m, "Awake"); }
            bool on = !m.destroyed && m._enabled && m.go.activeInHierarchy;
            if (on && !m.enableCalled) { m.enableCalled = true; Call(m, "OnEnable"); }
            else if (!on && m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable"); }
            if (!m.go.activeInHierarchy) StopAll(m);
        }

        internal static void SyncTree(GameObject go)
        {
            if (pending != null) return;
            var list = new List<Component>();
            Collect(go.tr, list);
            foreach (var c in list) Sync(c);
        }

        static void Collect(Transform t, List<Component> list)
        {
            list.AddRange(t.go.components);
            foreach (var child in t.children) Collect(child, list);
        }

        /// <summary>Runs a scene builder; what it creates gets Awake/OnEnable afterwards, in creation order.</summary>
        internal static void Build(Action build)
        {
            pending = new List<Component>();
            List<Component> list;
            try { build(); }
            finally { list = pending; pending = null; }
            foreach (var c in list) Sync(c);
        }

        // ---- destruction ----

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var list = new List<Component>();
                Collect(go.tr, list);
                foreach (var c in list) if (c is MonoBehaviour m && m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable"); }
                foreach (var c in list) if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                go.tr.parentTr?.children.Remove(go.tr);
                go.tr.parentTr = null;
                foreach (var c in list) { c.destroyed = true; c.go.destroyed = true; if (c is MonoBehaviour m) StopAll(m); }
            }
            else if (o is Component c)
            {
                // Destroying a Transform does nothing here and logs nothing, while Unity refuses
                // it with an error telling you to destroy the game object instead.
                if (c is Transform) return;
                if (c is MonoBehaviour m)
                {
                    if (m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable"); }
                    if (m.awoken) Call(m, "OnDestroy");
                    StopAll(m);
                }
                c.go?.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine Start(MonoBehaviour m, IEnumerator e)
        {
            var r = new Routine { owner = m, root = e };
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        static bool Ready(Routine r)
        {
            if (!r.waiting) return true;
            if (r.wait is Coroutine c) return c.done;
            if (r.wait is AsyncOperation a) return a.isDone;
            if (r.wait is WaitForSeconds) return Time.frame > r.frame && Time.time >= r.until - 0.0001f;
            return Time.frame > r.frame;
        }

        /// <summary>Runs the routine until it waits; a yielded IEnumerator runs to its end first.</summary>
        static void Step(Routine r)
        {
            while (!r.stopped && Ready(r))
            {
                r.waiting = false;
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(r); return; }
                if (r.stopped) return;
                if (!more) { r.stack.Pop(); if (r.stack.Count == 0) Finish(r); continue; }
                var y = top.Current;
                if (y is IEnumerator child) { r.stack.Push(child); continue; }
                r.waiting = true;
                r.wait = y;
                r.frame = Time.frame;
                if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
            }
        }

        static void Finish(Routine r) { r.stopped = true; r.handle.done = true; }

        internal static void Stop(MonoBehaviour m, Predicate<Routine> match)
        {
            foreach (var r in routines) if (r.owner == (object)m && !r.stopped && match(r)) Finish(r);
        }

        static void StopAll(MonoBehaviour m) { Stop(m, r => true); }

        // ---- the frame ----

        internal static void Frame()
        {
            Time.frame++;
            Time.time += Host.FrameTime;
            Input.NextFrame();
            foreach (var op in operations.ToArray()) op.tick();
            operations.RemoveAll(op => op.isDone);
            foreach (var m in behaviours.ToArray())
                if (!m.started && m.awoken && m.isActiveAndEnabled) { m.started = true; Call(m, "Start"); }
            foreach (var m in behaviours.ToArray())
                if (m.started && m.isActiveAndEnabled) Call(m, "Update");
            foreach (var r in routines.ToArray())
                if (!r.stopped) { if (r.owner.destroyed || !r.owner.go.activeInHierarchy) Finish(r); else Step(r); }
            routines.RemoveAll(r => r.stopped);
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(m => m.destroyed);
        }

        internal static void Reset()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && (object)go.tr.parentTr == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); routines.Clear(); operations.Clear(); destroyQueue.Clear();
            pending = null;
            Time.frame = 0;
            Time.time = 0;
            Input.Reset();
            Screen.Reset();
            Advertisements.Advertisement.Reset();
            SceneManager.scenes.Clear();
            SceneManager.active = new Scene { name = "", buildIndex = -1 };
        }
    }
}
