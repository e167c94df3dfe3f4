// Stand-in for Unity's engine (Component, Behaviour, MonoBehaviour): a plain headless replacement, not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enableCalled, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled { get { return _enabled; } set { if (_enabled == value) return; _enabled = value; if ((object)go != null) Loop.Sync(this); } }
        public bool isActiveAndEnabled { get { return _enabled && (object)go != null && go.activeInHierarchy && !destroyed; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the first step at once, the rest once a frame (see Loop).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if ((object)go == null || !go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return null; }
            return Loop.Start(this, routine);
        }
        public void StopCoroutine(IEnumerator routine) { Loop.Stop(this, r => r.root == routine); }
        public void StopCoroutine(Coroutine routine) { Loop.Stop(this, r => r.handle == routine); }
    }
}
