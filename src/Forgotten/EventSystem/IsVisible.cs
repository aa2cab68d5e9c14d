using UnityEngine;

namespace Forgotten.EventSystem
{
    /// <summary>
    /// Tells whether this object can be seen from a point: active, not on the "Invisible" layer
    /// (unless asked to include it) and not hidden behind another collider.
    /// </summary>
    public class IsVisible : MonoBehaviour
    {
        public bool IsVisibleFrom(Vector3 viewer, bool includeInvisible, bool hitTriggers)
        {
            if (!gameObject.activeInHierarchy)
                return false;

            if (!includeInvisible && gameObject.layer == LayerMask.NameToLayer("Invisible"))
                return false;

            var toTarget = transform.position - viewer;
            var triggers = hitTriggers ? QueryTriggerInteraction.Collide : QueryTriggerInteraction.Ignore;
            if (!Physics.Raycast(viewer, toTarget.normalized, out var hit, toTarget.magnitude, Physics.DefaultRaycastLayers, triggers))
                return true;

            return hit.transform.IsChildOf(transform);
        }
    }
}
