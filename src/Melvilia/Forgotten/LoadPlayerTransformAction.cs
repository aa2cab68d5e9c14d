/*
 * Moves the player to a stored position and rotation, and restores its look directions and camera
 * rotation from a persistent data object.
 */
using Melvilia.Forgotten.Experimental;
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.EventSystem;
using System;
using UnityEngine;

namespace Melvilia.Forgotten
{
    [Serializable]
    public class LoadPlayerTransformAction : ActionBase
    {
        [SerializeField, FindComponent]
        private PlayerController player;
        [SerializeField]
        private PersistentPlayerTransformSo source;

        public override void Execute()
        {
            CharacterController controller = player.controller;
            // The CharacterController is disabled during the move because, while enabled, it can
            // overwrite a directly set position; it is re-enabled only after every value has been
            // copied.
            controller.enabled = false;

            Transform playerTransform = player.transform;
            playerTransform.position = source.Position;
            playerTransform.rotation = source.PlayerRotation;

            PlayerLook playerLook = player.PlayerLook;
            playerLook.CameraTargetForward = source.CameraTargetForward;
            playerLook.PlayerTargetForward = source.PlayerTargetForward;
            playerLook.transform.rotation = source.PlayerCameraRotation;

            controller.enabled = true;
        }
    }
}
