// Stand-in for the engine's scene graph: Transform and RectTransform (parent, children, position, rotation, scale,
// sibling order). Find/FindChild make an empty placeholder child where the missing scene would have had one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void Attach(GameObject g) { go = g; }

        public Transform parent { get => _parent; set => SetParent(value); }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 wp = position; Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this); else Engine.RemoveRoot(go);
            _parent = p;
            if (p != null) { p.children.Add(this); if (p.go.isAsset != go.isAsset) Engine.SetAsset(go, p.go.isAsset); }
            else if (!go.isAsset) Engine.AddRoot(go);
            if (worldPositionStays) { position = wp; rotation = wr; }
            if (was != go.activeInHierarchy) Engine.ActivationChanged(go, !was);
        }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => children.Count;
        public int GetChildCount() => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// A root object keeps its place here, where Unity reorders it among the scene's root
        /// objects.
        /// </summary>
        public void SetSiblingIndex(int i) { if (_parent == null) return; _parent.children.Remove(this); _parent.children.Insert(Mathf.Clamp(i, 0, _parent.children.Count), this); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "" ) continue;
                if (part == "..") { t = t._parent; if (t == null) return null; continue; }
                t = t.children.FirstOrDefault(c => c.go.name == part && !c.go.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        /// <summary>The child at path; where it is missing, an empty placeholder child of that name. A clone
        /// ("...(Clone)") is made at run time, never by a scene, so a missing one is null (the code tests for it).</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                var c = t.FindExisting(part);
                if (c == null)
                {
                    // Unity's Transform.Find returns null for any missing child, not just a clone.
                    if (part.EndsWith("(Clone)")) return null;
                    var g = Engine.Placeholder(part);
                    g.transform.SetParent(t, false);
                    c = g.transform;
                }
                t = c;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);

        public Vector3 lossyScale { get { var s = localScale; for (var p = _parent; p != null; p = p._parent) s = Vector3.Scale(s, p.localScale); return s; } }
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Read and written as the local position, so anchors and pivot have no effect here, unlike
        /// Unity.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
