/*
 * Sweeps a sphere of a set radius along the ray to collect hits for RayCasterBase's nearest-target
 * search, which catches objects that a plain ray would pass beside. In the editor it draws the
 * sweep as a row of spheres from the ray start toward the last recorded end.
 */
using System;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// a sphere raycaster that shoots invisible spheres to find valid targets.
    /// Have to be careful with settings, since async behaviour will cause the result to be non-deterministic otherwise
    /// </summary>
    [Serializable]
    public class SphereRayCaster : RayCasterBase
    {
        private enum SphereGizmo
        {
            WireSphere,
            Sphere
        }

        [SerializeField]
        private float radius = .2f;

        [SerializeField]
        private SphereGizmo gizmoType;
        
        [SerializeField]
        private int debugSteps = 10;

        protected override int CastRay(Ray ray, RaycastSettings settings, RaycastHit[] results)
        {
            return Physics.SphereCastNonAlloc(
                ray,
                radius,
                results,
                settings.MaxDistance,
                settings.LayerMask,
                settings.TriggerInteraction
            );
        }

        protected override void DrawGizmos(Vector3 start, Vector3 end)
        {
            // Spheres sit at fractions i/debugSteps. With 10 steps they run from 0 to 0.9 of the
            // way, so none is drawn on the end point. Zero or negative steps draw nothing.
            for (var i = 0; i < debugSteps; i++)
            {
                var iRate = i / (float)debugSteps;
                var lerp = Vector3.Lerp(start, end, iRate);
                switch (gizmoType)
                {
                    case SphereGizmo.WireSphere:
                        Gizmos.DrawWireSphere(lerp, radius);
                        break;
                    case SphereGizmo.Sphere:
                        Gizmos.DrawSphere(lerp, radius);
                        break;
                    default:
                        // Reached only for a value outside the two enum members.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
