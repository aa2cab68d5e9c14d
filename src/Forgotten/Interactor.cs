/*
 * Turns presses of an input action into an interaction with whatever InteractionFocus currently
 * focuses on. While enabled, it holds its place on the action's stack and routes failed presses to
 * the focus's DrinkCoffee, so a press with no focus tries to drink coffee instead. A short lockout
 * after each successful interaction ignores further presses.
 */
using System.Collections;
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    /// <summary>
    /// is a concrete IInteractor. Can interact with IINteractables.
    /// </summary>
    public class Interactor : ChinchilladaBehaviour, IInteractor
    {
        [SerializeField]
        private InputSo interactAction;

        [SerializeField]
        [FindComponent(SearchStrategy.Self)]
        private InteractionFocus interactionFocus;

        [SerializeField]
        private bool logInteractions;

        [SerializeField]
        private UnityEvent interactFailEvent;

        [SerializeField]
        private float interactionDelay = 0.5f;
        
        private bool isInteracting;

        public ComponentCache ComponentCache { get; private set; }

        public void TriggerInteract()
        {
            var target = interactionFocus.CurrentFocus;
            // Only a focused target starts the lockout. A press with no focus raises the fail
            // event every time, with no lockout here; DrinkCoffee keeps its own guard.
            if (target != null)
            {
                // Presses during the lockout return before logging, so they leave no entry in the
                // log.
                if (isInteracting)
                    return;

                isInteracting = true;
                target.Interact(this);
                // With the default 0.5 s, presses at 0 s and 0.6 s both interact, while a press at
                // 0.3 s is dropped.
                StartCoroutine(InteractDelay());
            }
            else
            {
                interactFailEvent.Invoke();
            }

            if (logInteractions) LogInteraction(target);
        }

        protected override void Awake()
        {
            base.Awake();
            ComponentCache = new ComponentCache(gameObject);
        }

        private void OnEnable()
        {
            interactAction.Push(this);
            // Adding the listener here and removing it in OnDisable keeps a single listener per
            // enable cycle.
            interactFailEvent.AddListener(interactionFocus.DrinkCoffee);
        }

        private void OnDisable()
        {
            interactAction.Pop(this);
            interactFailEvent.RemoveListener(interactionFocus.DrinkCoffee);
        }

        private void Update()
        {
            if (interactAction.GetButtonDown(this, true) == true)
            {
                TriggerInteract();
            }
        }
        
        /// <summary>
        /// Delays interaction for a short time to prevent interaction spam
        /// </summary>
        private IEnumerator InteractDelay()
        {
            yield return new WaitForSeconds(interactionDelay);
            isInteracting = false;
        }

        private static void LogInteraction(IInteractable target)
        {
            Debug.Log(
                target != null
                    ? $"Interaction triggered with: {target}"
                    : "Failed interaction attempt."
            );
        }
    }
}
