/*
 * Forwards every highlight request and cancel to each child IHighlight. It reports highlighting
 * while any child is highlighting. FindComponents fills the children from IHighlight components at
 * or below this transform.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten {
	public class HighlightComposite : ChinchilladaBehaviour, IHighlight, IComposite<IHighlight> {
		[SerializeField]
		private IList<IHighlight> children;

		public IList<IHighlight> Children => children;
		public bool IsHighlighting => Children.Any(child => child.IsHighlighting);
		
		
		public void RequestHighlight(object requester) {
			foreach (IHighlight child in children) {
				child.RequestHighlight(requester);
			}
		}

		public void CancelHighlightRequest(object requester) {
			foreach (IHighlight child in children) {
				child.CancelHighlightRequest(requester);
			}
		}

		public override void FindComponents() {
			base.FindComponents();
			
			IEnumerable<IHighlight> highlights =
				transform.GetComponentsInChildren<IHighlight>().Except(new[] {this});

			children.AddNew(highlights);
		}
	}
}
