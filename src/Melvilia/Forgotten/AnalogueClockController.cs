/*
 * Rotates up to three optional clock hands each frame, using the TimeManager found by the
 * FindComponent attribute. Start records which hands are assigned, and Update drives only those.
 * Each setter reads the time and skips the frame if the time or the derived angle is not finite.
 * Otherwise it sets the hand's local Z rotation. The hour and minute hands read ActualTime, and
 * the second hand reads Seconds.
 */
using Chinchillada.Foundation;
using Forgotten;
using UnityEngine;

namespace Melvilia.Forgotten {
	public class AnalogueClockController : ChinchilladaBehaviour {

		[FindComponent] [SerializeField] private TimeManager timerManager;
        [SerializeField] Transform hourHand;
		[SerializeField] Transform minuteHand;
		[SerializeField] Transform secondHand;

		/// <summary>
		/// These flags are set once in Start, so a hand assigned after Start never moves.
		/// </summary>
		private bool hasHourHand;
		private bool hasMinuteHand;
		private bool hasSecondHand;

        void Start() {
	        hasHourHand = hourHand != null;
	        hasMinuteHand = minuteHand != null;
	        hasSecondHand = secondHand != null;
        }

        void Update () {

			if (hasHourHand) {
				SetHourHand();
			}

			if (hasMinuteHand) {
				SetMinuteHand();
			}

			if (hasSecondHand) {
				SetSecondHand();
			}

		}

		private void SetHourHand()
		{
			var time = timerManager.ActualTime;
            if (!float.IsFinite(time)) {
                return;
            }
			
			// The time is taken modulo twelve hours, then scaled to degrees: ActualTime 5400 gives
			// 1.5 hours and 45 degrees.
			var hourRotation = (time / 3600f % 12) / 12 * 360f;
			if (!float.IsFinite(hourRotation)) {
				return;
			}
			
			hourHand.localRotation = Quaternion.Euler(0, 0, hourRotation);
		}

		private void SetMinuteHand()
		{
			var time = timerManager.ActualTime;
            if (!float.IsFinite(time)) {
                return;
            }
			
			// The time is taken modulo sixty minutes, then scaled: 5400 gives 90 minutes, which
			// wraps to 30 and gives 180 degrees.
			var minuteRotation = ((time / 60f) % 60) / 60 * 360f;
			if (!float.IsFinite(minuteRotation)) {
				return;
			}

			minuteHand.localRotation = Quaternion.Euler(0, 0, minuteRotation);
		}

		private void SetSecondHand()
		{
			var time = timerManager.Seconds;
            if (!float.IsFinite(time)) {
                return;
            }
			
			// No modulo is applied, so Seconds 15 gives 90 degrees and 75 gives 450, which Euler
			// treats the same as 90.
			var secondRotation = time / 60f * 360f;
			if (!float.IsFinite(secondRotation)) {
				return;
			}
			
			secondHand.localRotation = Quaternion.Euler(0, 0, secondRotation);
		}
		
	}
}
