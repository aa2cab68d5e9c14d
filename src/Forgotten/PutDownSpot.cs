/*
 * Holds a spot where a Pickupable is set down. PutDown stores the item as content at once, fires
 * onPutDown, and returns a sequence that rotates, moves and optionally scales it onto the
 * location. At the end of the sequence the item is parented to the location, and onPutDownComplete
 * fires unless onStart is set. Occupancy follows the content reference, which Clear and
 * DestroyContent reset.
 */
using Melvilia.Forgotten;
using Chinchillada.Foundation;
using DG.Tweening;
using Sirenix.Utilities;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten {
	public class PutDownSpot : ChinchilladaBehaviour {
		
		[SerializeField] private float placementTime = 0.5f;
		[SerializeField] private Ease ease = Ease.Linear;
		
		[SerializeField]
		[FindComponent(SearchStrategy.Self)]
		private Transform location;

		[SerializeField]
		private bool applyScale;

		[SerializeField]
		[ShowIf(nameof(applyScale))]
		private float scale = 1f;

		[SerializeField]
		[FindComponent(SearchStrategy.InChildren)]
		private Pickupable content;
		
		public bool IsOccupied => content.SafeIsUnityNull() == false;
		public bool IsFree => IsOccupied == false;
		public Pickupable Content => content;

		public UnityEvent onPutDown;
		public UnityEvent onPutDownComplete;

		/// <summary>
		/// Content is stored before the tween starts, so IsOccupied is already true during the
		/// motion. The returned sequence can be chained or awaited by the caller.
		/// </summary>
		public Sequence PutDown(Pickupable pickupable, float yRotation = 0f, float? timeOverride = null, bool onStart = false) {
			// A null timeOverride falls back to placementTime.
			float duration = timeOverride ?? placementTime;

			content = pickupable;
			onPutDown?.Invoke();

			// The ease is set on the whole sequence, so rotation, move and scale share one curve.
			return BuildPutDownSequence(yRotation, duration).SetEase(ease)
				.AppendCallback(() => OnPutDownComplete(onStart));
		}

		private Sequence BuildPutDownSequence(float yRotation, float duration) {
			Vector3 eulerRotation = location.rotation.eulerAngles;
			// Adds to the location's Y angle; a location at 90 with yRotation 45 ends at 135.
			eulerRotation.y += yRotation;
			
			Sequence sequence = DOTween.Sequence()
				.Append(content.transform.DORotate(eulerRotation, duration))
				.Join(content.transform.DOMove(location.position, duration));

			if (applyScale) {
				sequence.Join(content.transform.DOScale(scale, duration));
			}

			return sequence;
		}

		public void DestroyContent() {
			// Unity's == treats a destroyed object as null, so that case also returns here without
			// clearing.
			if (content == null) {
				return;
			}

			Destroy(content.gameObject);
			Clear();
		}

		/// <summary>
		/// Clears the value of the reference field
		/// </summary>
		public void Clear() {
			content = null;
		}

		private void OnPutDownComplete(bool onStart = false) {
			// Parenting waits until the world-space move has finished.
			content.transform.parent = location;
			// onStart skips onPutDownComplete, while onPutDown has already fired either way.
			if (!onStart) {
				onPutDownComplete.Invoke();
			}
		}
	}
}
