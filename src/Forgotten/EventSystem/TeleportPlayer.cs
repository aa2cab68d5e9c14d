/*
 * Moves the scene's player to a destination, with or without rotation, and Undo moves it back. The
 * position comes from the player transform and the rotation from the camera, and both moves go
 * through the player's MoveTo.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class TeleportPlayer : ActionBase
    {
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private PlayerController player;

        [SerializeField]
        private Transform destination;

        [SerializeField]
        private bool avoidRotation = false;
        
        private Vector3 oldPosition;

        private Quaternion oldRotation;

        #region IAction

        public override void Execute()
        {
            oldPosition = player.transform.position;
            // The camera's world rotation already holds the body's yaw, so undo faces where the player looked.
            oldRotation = player.playerCamera.transform.rotation;
            
            Teleport(destination.position, destination.rotation);
        }

        public override void Undo()
        {
            Teleport(oldPosition, oldRotation);
        }

        #endregion // IAction

        private void Teleport(Vector3 position, Quaternion rotation)
        {
            // avoidRotation also applies to undo, so undo then restores only the position.
            if (avoidRotation)
            {
                player.MoveTo(position);
            }
            else
            {
                player.MoveTo(position, rotation);
            }
        }
    }
}
