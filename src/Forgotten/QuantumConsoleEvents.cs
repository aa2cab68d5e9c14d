/*
 * Forwards Quantum Console activation and deactivation to two configured game events, subscribed
 * only while this component is enabled.
 */
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using QFSW.QC;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
    public class QuantumConsoleEvents : ChinchilladaBehaviour
    {
        [SerializeField, FindComponent(SearchStrategy.InScene)] private QuantumConsole console;

        [OdinSerialize, FindNestedComponents] private IGameEvent activateEvent;
        [OdinSerialize, FindNestedComponents] private IGameEvent deactivateEvent;

        private void OnEnable()
        {
            console.OnActivate += OnConsoleActivated;
            console.OnDeactivate += OnConsoleDeactivated;
        }

        private void OnDisable()
        {
            console.OnActivate -= OnConsoleActivated;
            console.OnDeactivate -= OnConsoleDeactivated;
        }

        private void OnConsoleActivated()
        {
            activateEvent.TryExecute();
        }

        private void OnConsoleDeactivated()
        {
            deactivateEvent.TryExecute();
        }
    }
}
