/*
 * Maps a Component to whichever enabled flag its type carries, testing Behaviour, then Renderer,
 * then Collider; any other component, such as a Transform, or a null one throws ArgumentException.
 */
using System;
using UnityEngine;

namespace Forgotten.Events
{
    /// <summary>
    /// Reads and writes the enabled flag of the component kinds that have one: behaviours,
    /// renderers and colliders.
    /// </summary>
    public static class ComponentEnabledShared
    {
        public static bool GetEnabled(Component component)
        {
            switch (component)
            {
                // MonoBehaviours fall under Behaviour, so scripts are covered here.
                case Behaviour behaviour: return behaviour.enabled;
                case Renderer renderer: return renderer.enabled;
                case Collider collider: return collider.enabled;
                default: throw new ArgumentException($"{component} has no enabled state.", nameof(component));
            }
        }

        /// <summary>
        /// Uses the same type checks as GetEnabled, so both throw for the same components.
        /// </summary>
        public static void SetEnabled(Component component, bool enabled)
        {
            switch (component)
            {
                case Behaviour behaviour:
                    behaviour.enabled = enabled;
                    break;
                case Renderer renderer:
                    renderer.enabled = enabled;
                    break;
                case Collider collider:
                    collider.enabled = enabled;
                    break;
                default: throw new ArgumentException($"{component} has no enabled state.", nameof(component));
            }
        }
    }
}
