using Chinchillada.Foundation;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten.EventSystem
{
    /// <summary>
    /// Executes any action on awake.
    /// Use with care.
    /// </summary>
    public class ActionOnAwake : ChinchilladaBehaviour
    {
        [OdinSerialize, FindComponent, FindNestedComponents]
        private IAction action;

        /// <summary>
        /// base.Awake runs first so the found action reference is filled before use.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // Runs once per object load and is never undone.
            action.Execute();
        }
    }
}
