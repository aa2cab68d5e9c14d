/*
 * Holds the range, layer masks and trigger handling for the interaction raycasts. It combines the
 * interacting and blocking layers into the one mask the casts use.
 */
using System;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// a container for the settings used by the raycast calculations.
    /// </summary>
    [Serializable]
    public class RaycastSettings
    {
        private const string LayerMaskGroup = "Layer Masks";

        [SerializeField]
        [Tooltip("the maximum distance an interactable can be for us to interact with.")]
        private float maxDistance = 100;

        /// <summary>
        /// -1 sets every bit, so by default all layers are interacting.
        /// </summary>
        [SerializeField]
        [Tooltip("The Physics layers that we interact with.")]
        private LayerMask interactingLayers = -1;

        /// <summary>
        /// 0 means no layer blocks by default.
        /// </summary>
        [SerializeField]
        [Tooltip("The physics layers that block us from interacting with something behind it.")]
        private LayerMask blockingLayers = 0;

        /// <summary>
        /// Left unset, this is QueryTriggerInteraction.UseGlobal, which follows the physics project
        /// setting.
        /// </summary>
        [SerializeField]
        [Tooltip("How should we interact with trigger colliders? Collide means allow interactions in this case.")]
        private QueryTriggerInteraction triggerInteraction;

        public float MaxDistance
        {
            get => maxDistance;
            set => maxDistance = value;
        }

        public QueryTriggerInteraction TriggerInteraction
        {
            get => triggerInteraction;
            set => triggerInteraction = value;
        }

        public LayerMask BlockingLayers
        {
            get => blockingLayers;
            set => blockingLayers = value;
        }

        /// <summary>
        /// Blocking layers are added so the cast returns their colliders and those colliders can
        /// end the search for anything behind them. For example, interacting Default plus blocking
        /// Walls casts against both.
        /// </summary>
        public LayerMask LayerMask => interactingLayers | BlockingLayers;
    }
}
