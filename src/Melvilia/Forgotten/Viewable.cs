/*
 * A pickupable that, when picked up, fires its events, frees its pickup spot, disables its
 * collider and hands itself to a scene ViewableViewer with a hint text. StopViewing ends the
 * display, and MoveBackToPickupSpot re-enables the collider and puts the object back onto its
 * remembered spot.
 */
using System;
using Chinchillada.Foundation;
using DG.Tweening;
using Forgotten;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Melvilia.Forgotten
{
	public class Viewable : Pickupable
	{
		public enum ViewingFinishedStrategy
		{
			MoveAndDisable,
			ReturnToPickupSpot
		}

		[FormerlySerializedAs("photoViewer"), SerializeField, FindComponent(SearchStrategy.InScene)] 
		private ViewableViewer viewer;
		[Tooltip("How big should this be when held?")]
		public float viewedScale = 1f;
		
		[SerializeField, TextArea] 
		private string hintText = "Press Back ({0})\n to put down";

		[SerializeField]
		private ViewingFinishedStrategy onViewFinished;

		public UnityEvent viewedEvent;
		public UnityEvent onFinishedEvent;
		
		public ViewingFinishedStrategy OnViewFinished => onViewFinished;

		protected override void Awake()
		{
			base.Awake();
			if (viewer == null)
			{
				Debug.LogError("Missing Viewable");
			}
		}

		public override void Pickup(PickupableHolder holder)
		{
			viewedEvent?.Invoke();
			TriggerPickupEvent();

			if (CurrentSpot != null)
			{
				CurrentSpot.Clear();
			}
			
			pickupableCollider.enabled = false;
			viewer.StartDisplaying(this, hintText);
		}
		
		[UsedImplicitly]
		public void StopViewing()
		{
			// Uses the finishing strategy of whichever viewable the viewer currently shows, which
			// need not be this one.
			viewer.StopDisplaying(viewer.Viewable.OnViewFinished);
		}
		
		public Sequence MoveBackToPickupSpot()
		{
			// Throws when there is no remembered spot, or when another object has taken the spot
			// in the meantime.
			if (CurrentSpot == null)
			{
				throw new Exception("No spot to return to.");
			}

			if (CurrentSpot.IsOccupied)
			{
				throw new Exception($"Spot {CurrentSpot} is occupied.");
			}
			
			pickupableCollider.enabled = true;
			TriggerPutDownEvent();

			return CurrentSpot.PutDown(this);
		}
		
		//Tween
		public void ChangeStateToInactive()
		{
			viewer.ChangeCurrentState(ViewableViewer.State.Inactive);
		}
	}
}
