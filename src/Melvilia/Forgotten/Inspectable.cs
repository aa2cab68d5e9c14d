/*
 * Makes a scene object inspectable. Interacting calls Inspect, which records where the object must
 * return to, disables its collider and hands it to the scene InspectableCanvas along with flags
 * and localized title, remarks, object and exit texts. StopInspect tells the canvas to end the
 * display with the chosen finishing strategy. MoveBack and MoveBackSequence tween the object back
 * to the recorded rotation, position and scale. SetParent and ResetParent move the object under
 * the inspect position and back to the parent it had at Awake.
 */
using Chinchillada.Foundation;
using DG.Tweening;
using Forgotten;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;

namespace Melvilia.Forgotten
{
	public class Inspectable : Interactable
	{
		public enum InspectingFinishedStrategy
		{
			Enable, 
			Disable, 
			Deactivate, 
			ReturnAndDeactivate,
		}

		[SerializeField]
		private float inspectScale = 1;
		[SerializeField]
		private bool canRotate = true;

		[Header("General")]
		[SerializeField, FindComponent(SearchStrategy.InScene)]
		private InspectableCanvas inspectableCanvas;
		[SerializeField, FindComponent(SearchStrategy.InScene)]
		private InspectablePosition inspectablePosition;

		[Header("Object Specific")]
		[SerializeField]
		private Vector3 heldPosition; // just for tweaking positioning from the center of the screen
		[SerializeField]
		private Vector3 heldRotation; // default rotation of an object
		[SerializeField, FindComponent(SearchStrategy.SelfOrScene)]
		private Transform returnTransform;
		
		[SerializeField, Tooltip("Enable = Return/Move Object and enable interactable, \nDisable = Return/Move Object and disable interactable, \nDeactivate = Remove Object")]
		private InspectingFinishedStrategy onInspectingFinishedStrategy;

		[SerializeField, ShowIf(nameof(canRotate)), Tooltip("Restricts rotating the object around the y-as, so when dragging left/right")] 
		private bool restrictHorizontalRotation;
		[SerializeField, Tooltip("Restricts rotating the object around the x-axis, so when dragging up/down")] [ShowIf(nameof(canRotate))]
		private bool restrictVerticalRotation = true;
		[SerializeField, ShowIf(nameof(canRotate))]
		private bool flipHorizontalRotation;
		[SerializeField]
		private bool useSimulatedMouse = true;
		[SerializeField]
		private bool canInteract;
		[SerializeField]
		private bool canFlipPages;
		[SerializeField]
		private bool enableTextOverlay;
		[SerializeField]
		private LocalizedString objectTextLocalized;
		[SerializeField]
		private LocalizedString exitPromptTextLocalized;
		[SerializeField]
		private LocalizedString titleTextLocalized;
		[SerializeField]
		private LocalizedString remarksLocalized;
		[SerializeField] 
		private bool onlyShowRemarksFirstTime;
		[SerializeField]
		private bool showFocusDotFromStart;
		[SerializeField]
		private bool alwaysShowDotFromProximity;

		[Header("Journal Related")]
		[SerializeField]
		private float moveDelay;
		[SerializeField]
		private bool resetParentOnPutDown;
		[SerializeField]
		private bool dontMoveObject;

		[Header("Titus Alone Specific")]
		[SerializeField]
		private bool cannotBackOut;
		[SerializeField]
		private bool dontFinishInspecting;
		
		[Header("Events")]
		public UnityEvent OnInspectEvent;
		public UnityEvent OnFinishInspectEvent;
		
		/// <summary>
		/// Scene parent captured in Awake; ResetParent restores it after SetParent has moved the
		/// object under the inspect position.
		/// </summary>
		Transform parent;

		/// <summary>
		/// These three values are recorded on the first inspect, with a zero vector meaning not yet
		/// recorded. A value that really is zero is therefore read again on every inspect.
		/// </summary>
		Vector3 normalScale;
		Vector3 movePosition;
		Vector3 moveRotation;

		/// <summary>
		/// Set after an inspect unless alwaysShowDotFromProximity is on; ShowProximityDotOwl clears
		/// it again.
		/// </summary>
		bool hasInspected;

		/// <summary>
		/// heldPosition is an offset, so the held spot follows the scene InspectablePosition; for
		/// example, an offset of (0, 0.1, 0) holds the object slightly above it.
		/// </summary>
		public Vector3 HeldPosition => heldPosition + inspectablePosition.transform.position;
		public Vector3 HeldRotation => heldRotation;
		public Transform DeactivateTransform => inspectablePosition.DeactivateTransform;
		
		public float InspectScale => inspectScale;
		public bool EnableTextOverlay => enableTextOverlay;
		public float MoveDelay => moveDelay;
		public bool ResetParentOnPutDown => resetParentOnPutDown;
		public bool CannotBackOut => cannotBackOut;
		public bool DontMoveObject => dontMoveObject;

		public bool ShowFocusDotFromStart => showFocusDotFromStart;
		public bool RestrictHorizontalRotation => restrictHorizontalRotation;
		public bool RestrictVerticalRotation => restrictVerticalRotation;
		public bool FlipHorizontalRotation => flipHorizontalRotation;
		public bool HasInspected => hasInspected;

		protected override void Awake()
		{
			base.Awake();

			if (inspectableCanvas == null)
			{
				Debug.LogError("Missing Inspectable Canvas");
			}
			
			parent = transform.parent;
		}

		void SaveTransforms()
		{
			if (normalScale == Vector3.zero)
			{
				normalScale = transform.localScale;
			}
			
			if (movePosition == Vector3.zero)
			{
				// The return position comes from returnTransform, while the return rotation and
				// scale come from this object's own transform.
				movePosition = returnTransform.position;
			}
			
			if (moveRotation == Vector3.zero)
			{
				moveRotation = transform.rotation.eulerAngles;
			}
		}
		
		//OnInteractEvent
		public void Inspect()
		{
			SaveTransforms();
			
			// Switched off so the held object can't be interacted with again; MoveBack later sets
			// it according to its enable argument.
			interactableCollider.enabled = false;
			
			// Once inspected, with onlyShowRemarksFirstTime set, the remarks are passed as an
			// empty string, so later views show only the title, object text and exit prompt.
			if (onlyShowRemarksFirstTime && hasInspected)
			{
				inspectableCanvas.StartDisplaying(this, canRotate, canInteract, canFlipPages, useSimulatedMouse, exitPromptTextLocalized.GetLocalizedString(), titleTextLocalized.GetLocalizedString(), "", objectTextLocalized.GetLocalizedString());
			}
			else
			{
				inspectableCanvas.StartDisplaying(this, canRotate, canInteract, canFlipPages, useSimulatedMouse, exitPromptTextLocalized.GetLocalizedString(), titleTextLocalized.GetLocalizedString(), remarksLocalized.GetLocalizedString(), objectTextLocalized.GetLocalizedString());
			}

			OnInspectEvent?.Invoke();
			// With alwaysShowDotFromProximity set, hasInspected stays false and the object keeps
			// counting as never inspected.
			if (!alwaysShowDotFromProximity)
			{
				hasInspected = true;
			}
		}

		public void SetParent()
		{
			transform.parent = inspectablePosition.transform;
		}

		public void ResetParent()
		{
			transform.parent = parent;
		}

		//OnBackEvent
		public void StopInspect()
		{
			// Restores the scene parent first when configured, then lets the canvas end the
			// display using this object's strategy and dontFinishInspecting flag.
			if (resetParentOnPutDown)
			{
				ResetParent();
			}
			
			inspectableCanvas.StopDisplaying(onInspectingFinishedStrategy, dontFinishInspecting);
			OnFinishInspectEvent?.Invoke();
		}

		// from Interactable
		protected override void InteractInternal(IInteractor interactor)
		{
			Inspect();
		}

		//Tween
		public void MoveBack(bool enable, float duration)
		{
			// With dontMoveObject the object stays where it is, and the collider and zoom are
			// updated at once instead of after a tween.
			if (dontMoveObject)
			{
				interactableCollider.enabled = enable;
				if (!dontFinishInspecting) inspectableCanvas.PlayerZoom.CanZoom = true;
				return;
			}
			
			// Rotation, movement and scale run in parallel for the same duration. The collider and
			// zoom are restored only on completion, so the object can't be clicked while it is
			// still moving.
			Sequence seq = DOTween.Sequence();
			seq.Append(transform.DORotate(moveRotation, duration));
			seq.Join(transform.DOMove(movePosition, duration));
			seq.Join(transform.DOScale(normalScale, duration));
			seq.OnComplete(() =>
			{
				interactableCollider.enabled = enable;
				if (!dontFinishInspecting)
				{
					inspectableCanvas.PlayerZoom.CanZoom = true;
				}
			});
		}
		
		//Tween
		public Sequence MoveBackSequence(float duration)
		{
			Sequence seq = DOTween.Sequence();
			seq.Append(transform.DORotate(moveRotation, duration));
			seq.Join(transform.DOMove(movePosition, duration));
			seq.Join(transform.DOScale(normalScale, duration));
			return seq;
		}

		public void UpdateTextOverlayText(string text)
		{
			inspectableCanvas.UpdateTextOverlay(text);
		}
		
		public void UpdateRemarksText(string text)
		{
			inspectableCanvas.UpdateRemarksText(text);
		}

		public void ChangeStateToInactive()
		{
			inspectableCanvas.ChangeCurrentState(InspectableCanvas.State.Inactive);
		}

		/// <summary>
		/// Marks the object as uninspected again and stops forcing the focus dot from the start.
		/// </summary>
		public void ShowProximityDotOwl()
		{
			hasInspected = false;
			showFocusDotFromStart = false;
		}
	}
}
