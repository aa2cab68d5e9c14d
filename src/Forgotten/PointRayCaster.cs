using System;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// a point raycaster casts a beam to find target interactables.
    /// It's a bit flexible and is like, but not exactly like, an infinitely thin spherecaster.
    /// </summary>
    [Serializable]
    public class PointRayCaster : RayCasterBase
    {
        protected override int CastRay(Ray ray, RaycastSettings settings, RaycastHit[] results)
        {
            // Hits past the length of the results array are dropped by the non-allocating call.
            return Physics.RaycastNonAlloc(ray, results, settings.MaxDistance, settings.LayerMask, settings.TriggerInteraction);
        }

        protected override void DrawGizmos(Vector3 start, Vector3 end)
        {
            Gizmos.DrawLine(start, end);
        }
    }
}
