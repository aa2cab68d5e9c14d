/*
 * Key saver for a PutDownSpot that also exposes a serialized PutDownInteractable reference.
 */
using Chinchillada.Foundation;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten
{
	public class PutDownSpotSaver : KeySaver<PutDownSpot>
	{
		public PutDownInteractable Interactable => interactable;

		[SerializeField]
		[FindComponent]
		private PutDownInteractable interactable;
	}
}
