/*
 * Flips a stored on/off state on each interaction and raises OnTurnOn or OnTurnOff for the new
 * state. The serialized isOn sets the starting state.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    public class OnOffInteraction : MonoBehaviour
    {
        [SerializeField] 
        private bool isOn;

        public UnityEvent OnTurnOn;
        public UnityEvent OnTurnOff;
        
        public void OnInteract()
        {
            if (isOn)
            {
                isOn = false;
                OnTurnOff.Invoke();
            }
            else
            {
                isOn = true;
                OnTurnOn.Invoke();
            }

        }
    }
}
