/*
 * Highlights by enabling an Outline component and stops by disabling it.
 */
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten {
	public class OutlineHighlight : HighlightBase {
		[SerializeField]
		[FindComponent]
		private Outline outline;

		protected override void ExecuteHighlight() {
			outline.enabled = true;
		}

		protected override void StopHighlight() {
			outline.enabled = false;
		}
	}
}
