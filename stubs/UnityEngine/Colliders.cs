// Stand-in for UnityEngine's colliders (box, sphere), CharacterController and Rigidbody, with world shapes for the physics queries.
using System;

namespace UnityEngine
{
    /// <summary>
    /// CharacterController.Move sweeps its capsule through the world shapes the colliders give and
    /// slides along what it hits, up to four sweeps per call. Rigidbody here holds only
    /// isKinematic, unlike Unity's, which also has velocity, mass and forces.
    /// </summary>
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        private bool enabled_ = true;

        protected Collider() => PhysicsWorld.Add(this);

        public bool enabled { get => enabled_; set => enabled_ = value; }
        public bool isTrigger { get; set; }

        /// <summary>The world-space box around the collider; empty, at the origin, when it has no shape or is off.</summary>
        public Bounds bounds => Live && TryGetShape(out var shape) ? shape.Bounds : default;

        internal Rigidbody attachedRigidbody => go?.GetComponentInParent<Rigidbody>(true);
        internal bool Live => !destroyed && enabled_ && go != null && go.activeInHierarchy;

        /// <summary>The collider's shape in world space; a bare Collider has none and is never hit.</summary>
        internal virtual bool TryGetShape(out Shape shape)
        {
            shape = default;
            return false;
        }

        private protected static float MaxAbs(float a, float b) => Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool TryGetShape(out Shape shape)
        {
            var t = transform;
            var scale = t.lossyScale;
            var half = Vector3.Scale(size * 0.5f, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            shape = Shape.Box(t.TransformPoint(center), t.rotation, half);
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool TryGetShape(out Shape shape)
        {
            var t = transform;
            var scale = t.lossyScale;
            var p = t.TransformPoint(center);
            shape = Shape.Capsule(p, p, radius * Mathf.Max(MaxAbs(scale.x, scale.y), Mathf.Abs(scale.z)));
            return true;
        }
    }

    /// <summary>An upright capsule moved by Move: it slides along solid colliders and is grounded while it stands on one.</summary>
    public class CharacterController : Collider
    {
        /// <summary>
        /// The skin is fixed here, where Unity's controller has a settable skinWidth. There is no
        /// stepOffset either, so Move never climbs a step as Unity's controller does.
        /// </summary>
        private const float Skin = 0.01f;

        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public bool isGrounded { get; private set; }

        internal override bool TryGetShape(out Shape shape)
        {
            var t = transform;
            var scale = t.lossyScale;
            var r = radius * MaxAbs(scale.x, scale.z);
            var half = Mathf.Max(height * Mathf.Abs(scale.y) * 0.5f - r, 0f);
            var c = t.TransformPoint(center);
            shape = Shape.Capsule(c - Vector3.up * half, c + Vector3.up * half, r);
            return true;
        }

        /// <summary>Moves by motion, stopping at and sliding along non-trigger colliders; sets isGrounded.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!Live)
            {
                Debug.LogError("CharacterController.Move called on inactive controller");
                return CollisionFlags.None;
            }
            var flags = CollisionFlags.None;
            Depenetrate();
            var remaining = motion;
            for (var i = 0; i < 4 && remaining.sqrMagnitude > 1e-12f; i++)
            {
                TryGetShape(out var self);
                var distance = remaining.magnitude;
                var dir = remaining / distance;
                var hit = PhysicsWorld.Sweep(self, dir, distance, Skin, c => c != this && c.go != go && !c.isTrigger, true);
                if (!hit.HasValue)
                {
                    transform.position += remaining;
                    break;
                }
                var (travel, normal, _) = hit.Value;
                transform.position += dir * travel;
                flags |= normal.y > 0.5f ? CollisionFlags.Below : normal.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
                if (normal.y > 0f && normal.y < Mathf.Cos(slopeLimit * Mathf.Deg2Rad))
                {
                    var wall = new Vector3(normal.x, 0f, normal.z);
                    if (wall.sqrMagnitude > 1e-8f) normal = wall.normalized;
                }
                remaining = dir * (distance - travel);
                var into = Vector3.Dot(remaining, normal);
                if (into < 0f) remaining -= normal * into;
            }
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }

        private void Depenetrate()
        {
            foreach (var other in PhysicsWorld.LiveColliders())
            {
                if (other == this || other.go == go || other.isTrigger || !other.TryGetShape(out var shape)) continue;
                TryGetShape(out var self);
                var depth = self.Radius + shape.Radius + Skin - Shape.Distance(self, shape, out var ps, out var po);
                if (depth <= 1e-4f) continue;
                var push = ps - po;
                transform.position += (push.sqrMagnitude > 1e-12f ? push.normalized : Vector3.up) * depth;
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }
}
