// Stand-in for the Unity engine: Transform (hierarchy, local/world position, rotation, scale) and RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has Space.Self, but this stub has only World. Translate below ignores relativeTo
    /// and has no one-argument overload; in Unity that overload moves in local space.
    /// </summary>
    public enum Space { World = 0 }

    public class Transform : Component
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;

        public Transform parent { get { return parentRef; } }
        public int childCount { get { return children.Count; } }

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
        public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentRef == null ? localPositionValue : parentRef.TransformPoint(localPositionValue); }
            set { localPositionValue = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue; }
            set { localRotationValue = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentRef == null ? localScaleValue : Vector3.Scale(parentRef.lossyScale, localScaleValue); } }

        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

        /// <summary>
        /// Both point conversions are internal here, whereas Unity's TransformPoint and
        /// InverseTransformPoint are public, so game code cannot call them on this stub.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x != 0 ? v.x / s.x : 0f, s.y != 0 ? v.y / s.y : 0f, s.z != 0 ? v.z / s.z : 0f);
        }

        public void Translate(Vector3 translation, Space relativeTo) { position += translation; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentRef) return;
            for (var t = p; t != null; t = t.parentRef)
                if (t == this) { Debug.LogError("Cannot make a transform a child of itself."); return; }
            var before = Engine.ActiveStates(gameObject);
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            var top = this;
            while (top.parentRef != null) top = top.parentRef;
            bool keepDontDestroy = top.gameObject.dontDestroyOnLoad;
            parentRef?.children.Remove(this);
            parentRef = p;
            if (p != null) p.children.Add(this);
            else gameObject.dontDestroyOnLoad = keepDontDestroy;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleValue = new Vector3(ps.x != 0 ? scale.x / ps.x : 0f, ps.y != 0 ? scale.y / ps.y : 0f, ps.z != 0 ? scale.z / ps.z : 0f);
            }
            Engine.ApplyActivation(before);
        }
        // Parenting while a view or copy is built, before it is in a scene: no messages, local values kept.
        internal void SetParentBuilding(Transform p)
        {
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
        }

        // A UI component on a plain object turns its Transform into a RectTransform, keeping place and children.
        internal void BecomeRect()
        {
            var rect = new RectTransform { parentRef = parentRef, localPositionValue = localPositionValue, localRotationValue = localRotationValue, localScaleValue = localScaleValue };
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(this)] = rect;
            rect.children.AddRange(children);
            foreach (var c in children) c.parentRef = rect;
            var go = gameObject;
            rect.gameObjectRef = go;
            go.components[go.components.IndexOf(this)] = rect;
            go.transformComponent = rect;
            destroyed = true;
        }

        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is here, whereas Unity moves it among the scene's
            // root objects.
            if (parentRef == null) return;
            var list = parentRef.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // The anchored position is kept as the local position (anchors at the parent's centre).
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPositionValue.x, localPositionValue.y); }
            set { localPositionValue = new Vector3(value.x, value.y, localPositionValue.z); }
        }
    }
}
