using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace Forgotten
{
    /// <summary>
    /// a base class that support raycasting and returning editor gizmos for debugging purposes.
    /// </summary>
    [Serializable]
    public abstract class RayCasterBase : IRayCaster
    {
        [SerializeField]
        private int cacheSize = 20;

        [SerializeField]
        RaycastHit[] resultCache = new RaycastHit[20];
        private Ray ray;

        /// <summary>
        /// a ray casting function that fills the given cache with the colliders hit by the ray.
        /// </summary>
        /// <param name="ray">the ray to cast</param>
        /// <param name="settings">additional settings for physics raycasting</param>
        /// <param name="results">the resulting cached raycast hits lowered by the return value</param>
        /// <returns>amount of raycast hits as filled into the results parameter</returns>
        protected abstract int CastRay(Ray ray, RaycastSettings settings, RaycastHit[] results);

        /// <summary>
        /// editor debug gizmo drawing function
        /// </summary>
        /// <param name="start">start of the raycast</param>
        /// <param name="end">end of the raycast</param>
        protected abstract void DrawGizmos(Vector3 start, Vector3 end);

        public Vector3 RayEnd { get; private set; }

        /// <summary>
        /// constructs a physics cast cache to be reused when casting rays instead of allocating one on the heap each time.
        /// </summary>
        protected void ConstructCache()
        {
            // Cache length limits how many hits one cast can report; the default of 20 matches
            // cacheSize.
            resultCache = new RaycastHit[cacheSize];
        }

        /// <summary>
        /// should only be called from IInteractionFocus. It's a raycast finding the nearest colliadble object that satisfies all filters.
        /// </summary>
        /// <param name="origin">front of the raycast</param>
        /// <param name="direction">direction of the raycast, should be normalized</param>
        /// <param name="settings">raycast settings like layer masks to ignore and blocking layers</param>
        /// <param name="filters">an enumerable of filters that the returned type has to satisfy</param>
        /// <typeparam name="T">the type to be returned, should be exposed through a GameObject by a MonoBehaviour</typeparam>
        /// <returns>return the nearest target that satisfies all filters</returns>
        public virtual T GetNearest<T>(Vector3 origin, Vector3 direction, RaycastSettings settings, params Func<T, bool>[] filters)
        {
            ray = new Ray(origin, direction);

            // RayEnd starts at full range and moves to each hit examined, so it finishes at the
            // match, the blocker, or the last hit.
            RayEnd = origin + direction * settings.MaxDistance;
            var numResults = CastRay(ray, settings, resultCache);

            // Non-allocating casts return hits in no set order, so they are sorted by distance to
            // find the nearest.
            var results = resultCache.Take(numResults).OrderBy(hit => hit.distance);
            foreach (var result in results)
            {
                var col = result.collider;
                var go = col.gameObject;

                RayEnd = result.point;
                // Every component of type T on the hit object is tried, and the first one that
                // passes all filters wins.
                foreach (var component in go.GetComponents<T>())
                {
                    if (component == null) continue;
                    if (SatisfiesFilters(component))
                    {
                        return component;
                    }
                }

                // A solid collider on a blocking layer stops the search, so nothing behind it can
                // be chosen; trigger colliders never block.
                if (!col.isTrigger && settings.BlockingLayers.Contains(go)) break;
            }

            bool SatisfiesFilters(T target) => filters.All(filter => filter(target));

            // When nothing matches, default is returned, which is null for reference types.
            return default;
        }

        /// <summary>
        /// draws the last cast ray as editor gizmos
        /// </summary>
        public void DrawGizmos()
        {
            DrawGizmos(ray.origin, RayEnd);
        }
    }
}
