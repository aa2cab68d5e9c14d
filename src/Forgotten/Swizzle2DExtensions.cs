/*
 * Converts between 3D vectors and 2D vectors for a chosen pair of axes: Apply drops the unused
 * axis, and Invert puts it back using thirdValue.
 */
using System;
using UnityEngine;

namespace Forgotten
{
    public static class Swizzle2DExtensions
    {
        public static Vector2 Apply(this Swizzle2D swizzle, Vector3 vector)
        {
            return swizzle switch
            {
                Swizzle2D.XY => new Vector2(vector.x, vector.y),
                Swizzle2D.XZ => new Vector2(vector.x, vector.z),
                Swizzle2D.YZ => new Vector2(vector.y, vector.z),
                _ => throw new ArgumentOutOfRangeException(nameof(swizzle), swizzle, null)
            };
        }

        /// <summary>
        /// Example: XZ applied to (1, 2, 3) gives (1, 3); inverting (1, 3) with thirdValue 2 gives
        /// (1, 2, 3) again.
        /// </summary>
        public static Vector3 Invert(this Swizzle2D swizzle, Vector2 vector, float thirdValue = 0)
        {
            return swizzle switch
            {
                Swizzle2D.XY => new Vector3(vector.x, vector.y, thirdValue),
                Swizzle2D.XZ => new Vector3(vector.x, thirdValue, vector.y),
                Swizzle2D.YZ => new Vector3(thirdValue, vector.x, vector.y),
                _ => throw new ArgumentOutOfRangeException(nameof(swizzle), swizzle, null)
            };
        }
    }
}
