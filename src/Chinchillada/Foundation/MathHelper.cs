/*
 * Compares two Vector3 values one coordinate at a time with Mathf.Approximately, and matches only
 * when all three coordinates are close.
 */
using UnityEngine;

namespace Chinchillada.Foundation
{
    public static class MathHelper
    {
        /// <summary>Whether each coordinate is approximately equal.</summary>
        public static bool Approximately(Vector3 a, Vector3 b)
        {
            return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
        }
    }
}
