using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// Holds the scene's named timers and steps them with the scaled frame time.
    /// </summary>
    public class TimersManager : MonoBehaviour
    {
        [SerializeField]
        private List<Timer> timers = new List<Timer>();

        public IEnumerable<Timer> Timers => timers;

        public Timer GetTimerByName(string timerName) => timers.First(timer => timer.Name == timerName);

        private void Update()
        {
            foreach (var timer in timers) timer.Step(Time.deltaTime);
        }
    }
}
