// Stand-in for UnityEngine.Transform and RectTransform: a real hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        private Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPosition_;
        private Quaternion localRotation_ = Quaternion.identity;
        private Vector3 localScale_ = Vector3.one;

        internal void CopyFrom(Transform other)
        {
            parent_ = other.parent_;
            if (parent_ != null) parent_.children[parent_.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (var child in children) child.parent_ = this;
            localPosition_ = other.localPosition_;
            localRotation_ = other.localRotation_;
            localScale_ = other.localScale_;
        }

        public Transform parent { get => parent_; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform root => parent_ == null ? this : parent_.root;

        public Vector3 localPosition { get => localPosition_; set => localPosition_ = value; }
        public Quaternion localRotation { get => localRotation_; set => localRotation_ = value.normalized; }
        public Vector3 localScale { get => localScale_; set => localScale_ = value; }
        public Vector3 localEulerAngles { get => localRotation_.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_);
            set => localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent_ == null ? localRotation_ : parent_.rotation * localRotation_;
            set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 lossyScale => parent_ == null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
        public void SetLocalPositionAndRotation(Vector3 position, Quaternion rotation) { localPosition = position; localRotation = rotation; }

        public Vector3 TransformPoint(Vector3 p)
        {
            var world = localRotation_ * Vector3.Scale(localScale_, p) + localPosition_;
            return parent_ == null ? world : parent_.TransformPoint(world);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent_ != null) p = parent_.InverseTransformPoint(p);
            var local = Quaternion.Inverse(localRotation_) * (p - localPosition_);
            return new Vector3(SafeDiv(local.x, localScale_.x), SafeDiv(local.y, localScale_.y), SafeDiv(local.z, localScale_.z));
        }

        private static float SafeDiv(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation_ * q;
            else rotation = q * rotation;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            var pos = position; var rot = rotation; var scale = lossyScale;
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var parentScale = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(SafeDiv(scale.x, parentScale.x), SafeDiv(scale.y, parentScale.y), SafeDiv(scale.z, parentScale.z));
            }
            if (gameObject != null) Engine.RefreshActivation(gameObject);
        }

        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent_ == null ? Engine.RootIndex(this) : parent_.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // For a root transform this stub changes nothing, unlike Unity, which also reorders
            // root objects in the scene hierarchy; GetSiblingIndex here still reports a root's
            // place.
            if (parent_ == null) return;
            parent_.children.Remove(this);
            parent_.children.Insert(Mathf.Clamp(index, 0, parent_.children.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(parent_ == null ? 0 : parent_.children.Count);
        public bool IsChildOf(Transform p) => this == p || (parent_ != null && parent_.IsChildOf(p));

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (var part in n.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Only anchors and pivot are kept here, as plain values that move nothing, unlike Unity,
        /// where they place the rectangle within its parent; size and anchored position are absent.
        /// </summary>
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
