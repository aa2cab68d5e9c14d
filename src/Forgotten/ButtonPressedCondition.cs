using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Forgotten
{
    /// <summary>
    /// The event triggers when a button is pressed.
    /// </summary>
    [PublicAPI]
    [Serializable]
    public class ButtonPressedCondition : EventCondition
    {
        /// <summary>
        /// The button.
        /// If left empty, the same component will be looked for on the attached gameObject.
        /// </summary>
        [SerializeField, FindComponent]
        private Button button;

        /// <summary>
        /// Subscribe and Unsubscribe each pass a new delegate from subscriber.Invoke; removal
        /// relies on delegate equality over the same target and method.
        /// </summary>
        protected override void Subscribe(Action subscriber)
        {
            // Raises the event on every click.
            button.onClick.AddListener(subscriber.Invoke);
        }

        protected override void Unsubscribe(Action subscriber)
        {
            button.onClick.RemoveListener(subscriber.Invoke);
        }
    }
}
