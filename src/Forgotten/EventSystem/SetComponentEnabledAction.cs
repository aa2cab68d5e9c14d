/*
 * Sets a component's enabled state through ComponentEnabledShared, recording the previous state on
 * Execute so Undo restores it. Undo before any Execute sets the component to false, the field's
 * default.
 */
using System;
using Forgotten.Events;
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class SetComponentEnabledAction : ActionBase
    {
        [SerializeField, UsedImplicitly]
        private GameObject gameObject;

        [SerializeField]
        private Component component;

        [SerializeField]
        private bool state;

        private bool oldState;

        #region IAction

        public override void Execute()
        {
            oldState = ComponentEnabledShared.GetEnabled(component);
            ComponentEnabledShared.SetEnabled(component, state);
        }

        public override void Undo()
        {   
            ComponentEnabledShared.SetEnabled(component, oldState);
        }

        #endregion // IAction
    }
}
