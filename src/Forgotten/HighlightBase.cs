/*
 * Counts highlight requests per requester object. The visual turns on at the first request and
 * turns off only when the last request is cancelled. Subclasses supply ExecuteHighlight and
 * StopHighlight. Highlight and CancelHighlight use the component itself as the requester.
 */
using System.Linq;
using Melvilia.Forgotten;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten {
	public abstract class HighlightBase : ChinchilladaBehaviour, IHighlight {
		
		public bool IsHighlighting { get; private set; }

		public void Highlight() {
			RequestHighlight(this);
		}

		public void CancelHighlight() {
			CancelHighlightRequest(this);
		}

		public void RequestHighlight(object requester) {
			// A HashSet means a repeated request from one object counts once, and one cancel
			// clears it.
			requesters.Add(requester);
			if (IsHighlighting) {
				return;
			}
            
			ExecuteHighlight();
			IsHighlighting = true;
		}

		public void CancelHighlightRequest(object requester) {
			// Cancelling for an object that never requested does nothing.
			if (requesters.Remove(requester) == false) {
				return;
			}
            
			if (requesters.Any()) {
				return;
			}
            
			StopHighlight();
			IsHighlighting = false;
		}

		private void Start() {
			// Start forces the visual off so every highlight begins unlit, unless one was
			// requested before Start.
			if (!IsHighlighting) StopHighlight();
		}
        
		#region fields
        
		private System.Collections.Generic.HashSet<object> requesters = new System.Collections.Generic.HashSet<object>();

		#endregion
        
		#region implementation
		
		protected abstract void ExecuteHighlight();
		protected abstract void StopHighlight();

		#endregion
	}
}
