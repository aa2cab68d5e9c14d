/*
 * Copies the player's current position and rotation, and the PlayerLook's rotation and both
 * forward vectors, into the serialized PersistentPlayerTransformSo target.
 */
using System;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Experimental;
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;

namespace EventSystem.Actions
{
	[Serializable]
	public class SavePlayerTransformAction : ActionBase
	{
		[SerializeField]
		[FindComponent(SearchStrategy.InScene)]
		private PlayerController player;
		
		[SerializeField]
		private PersistentPlayerTransformSo target;
		
		public override void Execute()
		{
			target.Position = player.transform.position;
			target.PlayerRotation = player.transform.rotation;

			PlayerLook playerLook = player.PlayerLook;

			// Camera rotation is read from the PlayerLook's own transform, not from the player's.
			target.PlayerCameraRotation = playerLook.transform.rotation;
			target.PlayerTargetForward = playerLook.PlayerTargetForward;
			target.CameraTargetForward = playerLook.CameraTargetForward;
		}
	}
}
