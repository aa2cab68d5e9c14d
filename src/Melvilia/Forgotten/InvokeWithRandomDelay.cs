/*
 * Fires a UnityEvent once after a random wait between min and max seconds, either automatically on
 * Start or on each Invoke call. Overlapping calls each run their own coroutine, so the event fires
 * once per call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Melvilia.Forgotten
{
    public class InvokeWithRandomDelay : MonoBehaviour
    {
        [SerializeField]
        private bool invokeOnStart = true;
        public float min, max;
        public UnityEvent @event;
        
        private void Start()
        {
            if (invokeOnStart)
            {
                Invoke();
            }
        }
        
        public void Invoke()
        {
            StartCoroutine(WaitingRoutine());
        }

        private IEnumerator WaitingRoutine()
        {
            yield return new WaitForSeconds(Random.Range(min, max));
            @event.Invoke();
        }
    }
}
