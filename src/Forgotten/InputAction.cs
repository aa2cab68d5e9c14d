/*
 * Serializable wrapper that queries one named Rewired action on the player held by a player
 * reference asset.
 */
using System;
using Chinchillada.Foundation;
using Rewired;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class InputAction
    {
        /// <summary>
        /// Read from the reference on every query rather than cached.
        /// </summary>
        private Player Player => playerReference.Player;

        [SerializeField] 
        private string action;

        [SerializeField, DefaultAsset("ref_PlayerInput")]
        private PlayerReferenceAsset playerReference;

        public float GetAxis()
        {
            return Player.GetAxis(action);
        }
        
        public float GetAxisRaw()
        {
            return Player.GetAxisRaw(action);
        }
        
        /// <summary>
        /// Down and Up are true only in the frame the button changes state; GetButton is true while
        /// it is held.
        /// </summary>
        public bool GetButtonDown()
        {
            return Player.GetButtonDown(action);
        }

        public bool GetButtonUp()
        {
            return Player.GetButtonUp(action);
        }

        public bool GetButton()
        {
            return Player.GetButton(action);
        }
    }
}
