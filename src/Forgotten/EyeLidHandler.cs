/*
 * Opens and closes the eyelids by tweening the _Cutoff float of the image's material between
 * openValue and closedValue with DOTween. TransitionTo starts a tween and keeps IsTransitioning
 * set until it completes, and Blink chains a close and an open. The query methods compare the
 * target state or the current cutoff with a state's end value. Initialize must run first so that
 * the tweens act on a copy of the material.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Forgotten
{
	[Serializable]
	public class EyeLidHandler : IEyeLidHandler
	{
		private static readonly int Cutoff = Shader.PropertyToID("_Cutoff");
		
		[SerializeField]
		private float defaultTransitionTime = 2;
		[SerializeField]
		private Material material;
		[SerializeField]
		private float openValue = 1.1f;
		[SerializeField]
		private float closedValue = -0.4f;
		[SerializeField]
		public Image image;

		private float transitionTime;
		private EyeState targetStateBF;
		
		
		public void Initialize()
		{
			// Copies the material and gives the copy to the image, so the tweens change this image
			// only and not the shared asset.
			material = new Material(material);
			image.material = material;
		}

		public EyeState TargetState
		{
			get => targetStateBF;
			// Only a real change sets the transition flag; it stays set until a tween started by
			// TransitionTo completes.
			set
			{
				if (targetStateBF != value)
				{
					IsTransitioning = true;
				}

				targetStateBF = value;
			}
		}
		[field: SerializeField]
		public virtual bool IsTransitioning { get; set; }

		public TweenerCore<float, float, FloatOptions> TransitionTo(EyeState targetState, float? time = null)
		{
			transitionTime = time ?? defaultTransitionTime;
			var endValue = GetStateEndValue(targetState);

			// Kills earlier tweens on this material without running their completion, so a pending
			// reopen from Blink is dropped.
			material.DOKill();

			IsTransitioning = true;
			// Writes the backing field directly, because the flag is already set above.
			targetStateBF = targetState;
			TweenerCore<float, float, FloatOptions> tweener = material.DOFloat(endValue, Cutoff, transitionTime);
			tweener.onComplete += () => IsTransitioning = false;
			return tweener;
		}
		
		

		public void Blink(float? closeTime, float? openTime)
		{
			closeTime = closeTime ?? defaultTransitionTime;
			openTime = openTime ?? defaultTransitionTime;
			
			// Example: Blink(null, 0.5) closes over the default 2 seconds, then opens over 0.5.
			TransitionTo(EyeState.Closed, closeTime.Value).onComplete += delegate { TransitionTo(EyeState.Open, openTime.Value); };
		}

		public virtual bool TransitionToStateComplete(EyeState state)
		{
			return Mathf.Approximately(GetCutoff(), GetStateEndValue(state));
		}

		public virtual float GetCutoff()
		{
			return material.GetFloat(Cutoff);
		}

		public virtual float GetStateEndValue(EyeState state)
		{
			return state switch
			{
				EyeState.Open   => openValue,
				EyeState.Closed => closedValue,
				_               => throw new ArgumentOutOfRangeException(nameof(state), state, null)
			};
		}
		
		public void SetCutoff(float target)
		{
			material.SetFloat(Cutoff, target);
		}

		private static bool InEditMode() => !Application.isPlaying;
		
		public bool ReachedEyeState(EyeState state) => TargetState == state && !IsTransitioning;
	}
}
