// Stand-in of Unity's Transform and RectTransform (UnityEngine), for running the scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool before = go.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (before != go.activeInHierarchy) Lifecycle.ActiveChanged(go);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        internal void ReplaceWith(Transform t)
        {
            t.go = go;
            t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
            t._parent = _parent; t.children = children;
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = t;
            foreach (var c in children) c._parent = t;
            destroyed = true;
        }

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
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            p = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return _parent == null ? p : _parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo) => Turn(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(float x, float y, float z) => Turn(Quaternion.Euler(x, y, z), Space.Self);
        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        // Forward at the target, no roll (Unity's LookRotation with world up).
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d.sqrMagnitude > 1e-12f)
                rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg), (float)(Math.Atan2(d.x, d.z) * Mathf.Rad2Deg), 0);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.go.name == part)) == null) return null;
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        public bool IsChildOf(Transform p)
        {
            for (var a = this; a != null; a = a._parent) if (a == p) return true;
            return false;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Vertical }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Here rect always starts at (0, 0); Unity's RectTransform.rect starts at minus the pivot
        /// times the size, which is (-50, -50) for the default centre pivot and size.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
        /// <summary>
        /// Only sizeDelta.y is set here, as if the anchors met at one point; Unity also accounts
        /// for the parent's size when the anchors are stretched.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size) => sizeDelta = new Vector2(sizeDelta.x, size);
    }
}
