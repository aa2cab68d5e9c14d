/*
 * Scene component that wraps a serialized EyeLidHandler so that other components can find it in
 * the scene. Each of its public members forwards to the handler, and the handler is initialized in
 * Start.
 */
using Chinchillada.Foundation;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Forgotten
{
	public class EyeLidHandlerComponent : ChinchilladaBehaviour, IEyeLidHandler
	{
		[field: SerializeField]
		private EyeLidHandler Handler { get; set; }

		public EyeState TargetState
		{
			get => Handler.TargetState;
			set => Handler.TargetState = value;
		}

		/// <summary>
		/// Read-only here: the flag can only change through TargetState or TransitionTo.
		/// </summary>
		public bool IsTransitioning => Handler.IsTransitioning;

		public void Initialize()
		{
			Handler.Initialize();
		}

		public TweenerCore<float, float, FloatOptions> TransitionTo(EyeState targetState, float? time = null)
		{
			return Handler.TransitionTo(targetState, time);
		}

		public void Blink(float? closeTime, float? openTime)
		{
			Handler.Blink(closeTime, openTime);
		}

		public bool TransitionToStateComplete(EyeState state)
		{
			return Handler.TransitionToStateComplete(state);
		}

		public float GetCutoff()
		{
			return Handler.GetCutoff();
		}

		public float GetStateEndValue(EyeState state)
		{
			return Handler.GetStateEndValue(state);
		}

		public void SetCutoff(float target)
		{
			Handler.SetCutoff(target);
		}

		public bool ReachedEyeState(EyeState state)
		{
			return Handler.ReachedEyeState(state);
		}

		/// <summary>
		/// The material copy is made here, before the component's first Update.
		/// </summary>
		private void Start()
		{
			Handler.Initialize();
		}
	}
}
