using System.Collections;
using UnityEngine;

namespace Chinchillada.Foundation.Coroutines
{
    /// <summary>
    /// Runs one coroutine at a time on its owner: starting a routine stops the one running.
    /// </summary>
    public class RoutineHandler
    {
        private readonly MonoBehaviour owner;
        private Coroutine current;

        public RoutineHandler(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        public void StartRoutine(IEnumerator routine)
        {
            Stop();
            current = owner.StartCoroutine(routine);
        }

        public void Stop()
        {
            if (current == null) return;
            if (owner != null) owner.StopCoroutine(current);
            current = null;
        }
    }
}
