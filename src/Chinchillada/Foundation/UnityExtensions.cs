using System.Collections.Generic;
using UnityEngine;

namespace Chinchillada.Foundation
{
    /// <summary>Helpers for Unity objects.</summary>
    public static class UnityExtensions
    {
        /// <summary>True for null, and for a Unity object that was destroyed.</summary>
        public static bool IsNull(this object obj) => obj is null || obj is Object unityObject && unityObject == null;

        public static IEnumerable<Transform> GetChildren(this Transform transform)
        {
            for (var i = 0; i < transform.childCount; i++) yield return transform.GetChild(i);
        }

        public static float DistanceTo(this Transform transform, Transform other) => Vector3.Distance(transform.position, other.position);
    }
}
