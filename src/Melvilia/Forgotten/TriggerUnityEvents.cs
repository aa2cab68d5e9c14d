/*
 * Exposes DoEvent so callers can raise an inspector-configured UnityEvent; a null event is
 * skipped.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Melvilia.Forgotten
{
    public class TriggerUnityEvents : MonoBehaviour
    {
        public UnityEvent unityEvent;

        public void DoEvent() => unityEvent?.Invoke();
    }
}
