using DG.Tweening;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// Keeps the game clock in seconds since midnight. It runs with game time at TimeScale game
    /// seconds per second, and SetTime moves it to a set time over a transition.
    /// </summary>
    public class TimeManager : MonoBehaviour
    {
        private const float SecondsPerDay = 24 * 60 * 60;

        [SerializeField]
        private float actualTime;

        [SerializeField]
        private float timeScale = 1f;

        private Tween transition;

        public float ActualTime => actualTime;

        /// <summary>
        /// The seconds within the current minute.
        /// </summary>
        public float Seconds => actualTime % 60f;

        public float TimeScale
        {
            get => timeScale;
            set => timeScale = value;
        }

        public void SetTime(int hours, int minutes, int seconds, float transitionTime)
        {
            SetTime(hours * 3600f + minutes * 60f + seconds, transitionTime);
        }

        public void SetTime(ITimeOfDay time) => SetTime(time.Hour, time.Minute, time.Second, 0f);

        /// <summary>
        /// Moves the clock to the time over the transition; the clock stands still until it ends.
        /// </summary>
        public void SetTime(float time, float transitionTime)
        {
            transition?.Kill();
            transition = null;

            if (transitionTime <= 0f)
            {
                actualTime = time;
                return;
            }

            transition = DOTween.To(() => actualTime, value => actualTime = value, time, transitionTime)
                .SetEase(Ease.InOutSine)
                .OnKill(() => transition = null);
        }

        private void Update()
        {
            if (transition != null)
                return;

            actualTime = (actualTime + Time.deltaTime * timeScale) % SecondsPerDay;
        }

        private void OnDestroy() => transition?.Kill();
    }
}
