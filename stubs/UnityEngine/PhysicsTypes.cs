// Stand-in for UnityEngine's physics value types: LayerMask (with layer names), QueryTriggerInteraction, Ray, RaycastHit, Bounds.
using System;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] builtInNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        internal static readonly string[] Names = new string[32];

        [SerializeField] private int m_Mask;

        static LayerMask()
        {
            ResetNames();
            Engine.Resetting += ResetNames;
        }

        internal static void ResetNames()
        {
            for (var i = 0; i < Names.Length; i++) Names[i] = i < builtInNames.Length ? builtInNames[i] : "";
        }

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(Names, layerName);
        }
    }

    public struct Ray
    {
        private Vector3 origin_;
        private Vector3 direction_;

        public Ray(Vector3 origin, Vector3 direction)
        {
            origin_ = origin;
            direction_ = direction.normalized;
        }

        public Vector3 origin { get => origin_; set => origin_ = value; }
        public Vector3 direction { get => direction_; set => direction_ = value.normalized; }
        public Vector3 GetPoint(float distance) => origin_ + direction_ * distance;
    }

    public struct RaycastHit
    {
        internal Collider collider_;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => collider_;
        /// <summary>
        /// Always the hit collider's own transform here; Unity gives the transform of the attached
        /// Rigidbody when the collider has one.
        /// </summary>
        public Transform transform => collider_ != null ? collider_.transform : null;
    }

    [Serializable]
    public struct Bounds
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get => m_Center; set => m_Center = value; }
        public Vector3 extents { get => m_Extents; set => m_Extents = value; }
        public Vector3 min { get => m_Center - m_Extents; set => SetMinMax(value, max); }
        public Vector3 max { get => m_Center + m_Extents; set => SetMinMax(min, value); }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

        public bool Intersects(Bounds other) =>
            min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y && min.z <= other.max.z && max.z >= other.min.z;

    }
}
