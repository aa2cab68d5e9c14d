/*
 * Finds the nearest filtered target with a thin ray first and, only if that finds nothing, sweeps
 * a sphere in the same direction. The sphere sweep is cut to the distance the ray reached and
 * ignores blocking layers. Afterwards the shared settings object is put back as it was.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Forgotten
{
    /// <summary>
    /// checks with a point raycaster against the nearest collider.
    /// If there's no collider within raycast range but settings.MaxDistance distance, performs a spherecast. 
    /// </summary>
    [Serializable]
    public class CompositeRayCaster : IRayCaster
    {
        [SerializeField]
        private PointRayCaster pointCaster;

        [SerializeField]
        private SphereRayCaster sphereCaster;

        public T GetNearest<T>(Vector3 origin, Vector3 direction, RaycastSettings settings, params Func<T, bool>[] filters)
        {
            var result = pointCaster.GetNearest(origin, direction, settings, filters);
            if (result != null) return result;

            var originalMaxDistance = settings.MaxDistance;
            var originalBlockingLayers = settings.BlockingLayers;

            // RayEnd is the last hit point the ray examined, or the full range if it hit nothing.
            // For example, a blocking wall at 3 units ends the ray there, so the sphere sweeps at
            // most 3 units.
            settings.MaxDistance = Vector3.Distance(pointCaster.RayEnd, origin);
            // Clearing the blocking layers also drops them from settings.LayerMask, so the sphere
            // only hits interacting layers.
            settings.BlockingLayers = default;
            result = sphereCaster.GetNearest(origin, direction, settings, filters);
            // Restored because the caller's settings instance was changed in place.
            settings.MaxDistance = originalMaxDistance;
            settings.BlockingLayers = originalBlockingLayers;

            return result;
        }

        public void DrawGizmos()
        {
            pointCaster.DrawGizmos();
            sphereCaster.DrawGizmos();
        }
    }
}
