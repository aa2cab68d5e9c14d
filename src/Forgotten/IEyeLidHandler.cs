/*
 * Defines the two eye states and a lid handler contract: TransitionTo returns a DOTween float
 * tween, Blink takes optional close and open times, and the rest read or set a float cutoff and
 * per-state end values.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace Forgotten
{
	#region enum EyeState

	public enum EyeState
	{
		Open,
		Closed,
	}

	#endregion

	public interface IEyeLidHandler
	{
		EyeState TargetState { get; }
		bool IsTransitioning { get; }

		void Initialize();
		TweenerCore<float, float, FloatOptions> TransitionTo(EyeState targetState, float? time = null);
		void Blink(float? closeTime, float? openTime);

		bool TransitionToStateComplete(EyeState state);
		float GetCutoff();
		float GetStateEndValue(EyeState state);
		void SetCutoff(float target);
		bool ReachedEyeState(EyeState state);
	}
}
