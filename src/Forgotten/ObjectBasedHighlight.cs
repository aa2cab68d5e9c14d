/*
 * Highlights by activating a separate GameObject and stops by deactivating it.
 */
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten {
	public class ObjectBasedHighlight : HighlightBase {
		[SerializeField]
		private GameObject highlightObject;

		protected override void ExecuteHighlight() {
			highlightObject.SetActive(true);
		}

		protected override void StopHighlight() {
			highlightObject.SetActive(false);
		}
	}
}
