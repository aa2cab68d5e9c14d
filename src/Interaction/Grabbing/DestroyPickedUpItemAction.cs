/*
 * Destroys the game object of the holder's held item, then switches the holder to idle; Undo does
 * nothing.
 */
using System;
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;

namespace Interaction.Grabbing
{
	[Serializable]
	public class DestroyPickedUpItemAction : ActionBase
	{
		[SerializeField]
		[FindComponent(SearchStrategy.InScene)]
		private PickupableHolder holder;

		public override void Execute()
		{
			// Unity destroys the object at the end of the frame, not at once.
			UnityEngine.Object.Destroy(holder.HeldItem.gameObject);
			holder.SwitchToIdle();
		}

		public override void Undo()
		{
		}
	}
}
