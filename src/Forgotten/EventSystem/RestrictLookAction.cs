/*
 * Limits where the player can look while the action is active. Execute restricts the look around
 * the direction from the camera to a target, within the horizontal and vertical limits, and Undo
 * lifts the restriction.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class RestrictLookAction : ActionBase
    {
        [SerializeField, FindComponent]
        private Transform restrictLookAroundTarget;

        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private PlayerController player;

        [SerializeField]
        private float horizontal = 60;

        [SerializeField]
        private float vertical = 30;

        public RestrictLookAction() {}

        public RestrictLookAction(
            PlayerController player,
            Transform target,
            float horizontal,
            float vertical)
        {
            this.player             = player;
            restrictLookAroundTarget = target;
            this.horizontal         = horizontal;
            this.vertical           = vertical;
        }
        
        public override void Execute()
        {
            // The direction is measured once, from the camera's position at execute time, so
            // moving the target later does not shift an active restriction.
            Vector3 direction = restrictLookAroundTarget.position - player.playerCamera.transform.position;
            player.PlayerLook.Restrict(true, direction, horizontal, vertical);
        }

        public override void Undo()
        {
            // Undo turns restriction off completely rather than restoring any restriction that was
            // active before.
            player.PlayerLook.Restricted = false;
        }
    }
}
