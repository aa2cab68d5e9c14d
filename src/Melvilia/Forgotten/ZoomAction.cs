/*
 * An event-system action that sets the scene PlayerZoom's CanZoom flag to true or false according
 * to the chosen state.
 */
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Melvilia.Forgotten
{
	[System.Serializable]
	public class ZoomAction : ActionBase
	{
		[SerializeField, FindComponent(SearchStrategy.InScene)] 
		private PlayerZoom playerZoom;
		[SerializeField] 
		private State executeState;
		
		public override void Execute()
		{
			switch (executeState)
			{
				case State.Enabled:
					playerZoom.CanZoom = true;
					break;
				case State.Disabled:
					playerZoom.CanZoom = false;
					break;
			}
		}
		
		public override void Undo()
		{
			// Flips the current flag rather than restoring a stored value, so it reverses Execute
			// only if nothing else changed CanZoom in between.
			playerZoom.CanZoom = !playerZoom.CanZoom;
		}
		
		private enum State
		{
			Enabled,
			Disabled
		}
	}
}
