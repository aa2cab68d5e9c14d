/*
 * Vector helpers for signed horizontal and vertical angles between directions, per-component
 * clamping, converting points between world space and transforms' local spaces, and writing a 2D
 * vector into a 3D vector's X and Z.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten {
    public static class Math {
        /// <summary>
        /// Drops Y and measures the signed angle around world up, from -180 to 180. For example,
        /// from forward (0,0,1) to right (1,0,0) gives +90.
        /// </summary>
        public static float GetAngleY(Vector3 a, Vector3 b) {
            var aP = new Vector3(a.x, 0, a.z);
            var bP = new Vector3(b.x, 0, b.z);

            return Vector3.SignedAngle(aP, bP, Vector3.up);
        }

        /// <summary>
        /// Rotates a by the horizontal angle so it shares b's heading, then measures the remaining
        /// angle around aRight. aRight is used as given, without that rotation.
        /// </summary>
        public static float GetAngleX(Vector3 a, Vector3 b, Vector3 aRight) {
            var rotation = Quaternion.AngleAxis(GetAngleY(a, b), Vector3.up);

            a = rotation * a;

            return Vector3.SignedAngle(a, b, aRight);
        }

        public static Vector3 Clamp(Vector3 value, Vector3 min, Vector3 max) {
            return new Vector3(Mathf.Clamp(value.x, min.x, max.x), Mathf.Clamp(value.y, min.y, max.y),
                Mathf.Clamp(value.z, min.z, max.z));
        }

        public static Vector2 Clamp(Vector2 value, Vector2 min, Vector2 max) {
            return new Vector2(Mathf.Clamp(value.x, min.x, max.x), Mathf.Clamp(value.y, min.y, max.y));
        }

        #region TransformPoints
        
        /// <summary>
        /// Converts a point from the local space of from, through world space, into the local space
        /// of to.
        /// </summary>
        public static Vector3 PointTT(this Vector3 p, [NotNull] Transform from, [NotNull] Transform to) {
            var pWorld = from.TransformPoint(p);
            var pInTo = to.InverseTransformPoint(pWorld);

            return pInTo;
        }

        public static Vector3 PointWT(this Vector3 p, [NotNull] Transform to) {
            return to.InverseTransformPoint(p);
        }

        public static Vector3 PointTW(this Vector3 value, [NotNull] Transform from) {
            return from.TransformPoint(value);
        }
        
        #endregion

        /// <summary>
        /// Y is left unchanged, and because v is passed by ref the write lands in the caller's
        /// vector.
        /// </summary>
        public static void XZ(this ref Vector3 v, Vector2 xz) {
            v.x = xz.x;
            v.z = xz.y;
        }
    }
}
