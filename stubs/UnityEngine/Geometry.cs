// Stand-in for UnityEngine.Plane, GeometryUtility (frustum planes, box test) and RectTransformUtility (screen and world points).
namespace UnityEngine
{
    public struct Plane
    {
        private Vector3 normal_;
        private float distance_;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal_ = inNormal.normalized;
            distance_ = -Vector3.Dot(normal_, inPoint);
        }

        internal Plane(Vector4 coefficients)
        {
            var n = new Vector3(coefficients.x, coefficients.y, coefficients.z);
            var length = n.magnitude;
            normal_ = n / length;
            distance_ = coefficients.w / length;
        }

        public Vector3 normal { get => normal_; set => normal_ = value; }
        public float distance { get => distance_; set => distance_ = value; }

        /// <summary>
        /// Internal here, as is Raycast below, so game code cannot call them; Unity's
        /// Plane.GetDistanceToPoint and Plane.Raycast are public.
        /// </summary>
        internal float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal_, point) + distance_;

        internal bool Raycast(Ray ray, out float enter)
        {
            var along = Vector3.Dot(ray.direction, normal_);
            var from = -GetDistanceToPoint(ray.origin);
            if (Mathf.Approximately(along, 0f))
            {
                enter = 0f;
                return false;
            }
            enter = from / along;
            return enter > 0f;
        }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near, far; normals point into the frustum.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            // Only this Camera overload exists; Unity also has CalculateFrustumPlanes overloads
            // that take a Matrix4x4 or fill a given Plane array.
            var m = camera.projectionMatrix * camera.worldToCameraMatrix;
            var r0 = m.GetRow(0);
            var r1 = m.GetRow(1);
            var r2 = m.GetRow(2);
            var r3 = m.GetRow(3);
            return new[]
            {
                new Plane(Add(r3, r0, 1f)), new Plane(Add(r3, r0, -1f)),
                new Plane(Add(r3, r1, 1f)), new Plane(Add(r3, r1, -1f)),
                new Plane(Add(r3, r2, 1f)), new Plane(Add(r3, r2, -1f))
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            var c = bounds.center;
            var e = bounds.extents;
            foreach (var plane in planes)
            {
                var n = plane.normal;
                var reach = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
                if (plane.GetDistanceToPoint(c) + reach < 0f) return false;
            }
            return true;
        }

        private static Vector4 Add(Vector4 a, Vector4 b, float sign) => new Vector4(a.x + sign * b.x, a.y + sign * b.y, a.z + sign * b.z, a.w + sign * b.w);
    }

    public static class RectTransformUtility
    {
        /// <summary>With no camera (a screen-space overlay canvas) world and screen coordinates are the same.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            var ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out var enter)) return false;
            worldPoint = ray.GetPoint(enter);
            return true;
        }
    }
}
