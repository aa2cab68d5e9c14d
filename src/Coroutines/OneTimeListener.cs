using UnityEngine.Events;

namespace Coroutines
{
    /// <summary>
    /// Listens to an event for its next call only: it unsubscribes before running the action.
    /// </summary>
    public class OneTimeListener
    {
        private readonly UnityEvent unityEvent;
        private readonly UnityAction action;

        private OneTimeListener(UnityEvent unityEvent, UnityAction action)
        {
            this.unityEvent = unityEvent;
            this.action = action;
        }

        public static OneTimeListener Create(UnityEvent unityEvent, UnityAction action)
        {
            var listener = new OneTimeListener(unityEvent, action);
            unityEvent.AddListener(listener.OnInvoked);
            return listener;
        }

        public void Unsubscribe() => unityEvent.RemoveListener(OnInvoked);

        private void OnInvoked()
        {
            Unsubscribe();
            action();
        }
    }
}
