// Stand-in for Unity's engine (Transform, RectTransform): a plain headless replacement, not Unity itself.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local, scale = Vector3.one, euler;

        public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == parentTr) return;
            var world = position;
            parentTr?.children.Remove(this);
            parentTr = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            Loop.SyncTree(go);
        }

        public int GetSiblingIndex() { return parentTr == null ? Loop.objects.IndexOf(go) : parentTr.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, while Unity's SetSiblingIndex also
            // reorders root objects within the scene.
            if (parentTr == null) return;
            var list = parentTr.children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Vector3 localPosition { get { return local; } set { local = value; } }
        /// <summary>
        /// World position is the sum of parent offsets in this stub, ignoring parent rotation and
        /// scale, which Unity's world position applies.
        /// </summary>
        public Vector3 position { get { return parentTr == null ? local : parentTr.position + local; } set { local = parentTr == null ? value : value - parentTr.position; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Vector3 lossyScale { get { var p = parentTr == null ? Vector3.one : parentTr.lossyScale; return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z); } }
        public Vector3 localEulerAngles { get { return euler; } set { euler = value; } }
        public Quaternion rotation { get { return Quaternion.Euler(euler); } set { euler = value.eulerAngles; } }
        /// <summary>
        /// Adding Euler angles matches Unity's Rotate only for turns about a single axis, because
        /// Unity composes the turn as a quaternion.
        /// </summary>
        public void Rotate(Vector3 eulers) { euler = euler + eulers; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition { get { return local; } set { local = new Vector3(value.x, value.y, local.z); } }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y)); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y); }
        }
        /// <summary>Size from sizeDelta and the anchors' share of the parent; a root canvas has the screen's size.</summary>
        public Rect rect
        {
            get
            {
                if (go.GetComponent<Canvas>() != null && (parentTr == null || parentTr.go.GetComponentInParent<Canvas>() == null))
                    return new Rect(-Screen.width * pivot.x, -Screen.height * pivot.y, Screen.width, Screen.height);
                var p = parentTr is RectTransform r ? r.rect.size : new Vector2(Screen.width, Screen.height);
                var size = new Vector2(sizeDelta.x + p.x * (anchorMax.x - anchorMin.x), sizeDelta.y + p.y * (anchorMax.y - anchorMin.y));
                return new Rect(-size.x * pivot.x, -size.y * pivot.y, size.x, size.y);
            }
        }
    }
}
