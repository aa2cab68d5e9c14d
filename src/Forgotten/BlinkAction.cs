/*
 * Scene action that blinks the eyelids, or opens or closes them, through an
 * EyeLidHandlerComponent, with optional overrides for the close and open durations.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
	[Serializable]
	public class BlinkAction : ActionBase
	{
		[SerializeField, FindComponent(SearchStrategy.InScene)]
		private EyeLidHandlerComponent handler;
		[SerializeField]
		private bool customCloseTime;
		[SerializeField]
		private float customCloseTimeValue;
		[SerializeField]
		private bool customOpenTime;
		[SerializeField]
		private float customOpenTimeValue;
		
		/// <summary>
		/// Null when the override is off, so the handler falls back to its own default time.
		/// </summary>
		private float? CloseTimeValue => customCloseTime ? customCloseTimeValue : (float?)null;
		private float? OpenTimeValue => customOpenTime ? customOpenTimeValue : (float?)null;
		
		public MonoBehaviour Context => handler;
		public bool IsTransitioning => handler.IsTransitioning;
		
		public override void Execute()
		{
			handler.Blink(CloseTimeValue, OpenTimeValue);
		}

		/// <summary>
		/// The transition starts as soon as this is called, not when the returned enumerator is
		/// first advanced, because only WaitForTransition is an iterator.
		/// </summary>
		public System.Collections.IEnumerator CloseEyes()
		{
			handler.TransitionTo(EyeState.Closed, CloseTimeValue);
			return WaitForTransition();
		}

		public System.Collections.IEnumerator OpenEyes()
		{
			handler.TransitionTo(EyeState.Open, OpenTimeValue);
			return WaitForTransition();
		}

		private System.Collections.IEnumerator WaitForTransition()
		{
			while (IsTransitioning)
			{
				yield return null;
			}
		}
	}
}
