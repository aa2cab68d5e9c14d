/*
 * Sets the look restriction flag on the scene's PlayerController to false when executed; Undo is
 * not overridden.
 */
using System;
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;

namespace EventSystem.Actions
{
	[Serializable]
	public class ClearLookRestrictAction : ActionBase
	{
		[SerializeField]
		[FindComponent(SearchStrategy.InScene)]
		private PlayerController player;
		
		public override void Execute()
		{
			player.PlayerLook.Restricted = false;
		}
	}
}
