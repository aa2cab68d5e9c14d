/*
 * Moves the scene's eyelid handler to a chosen eye state, optionally over a custom time. Undo
 * transitions back to the handler's target state as it was before Execute.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class SetEyeStateAction : ActionBase
    {
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private EyeLidHandlerComponent handler;

        [SerializeField]
        private EyeState eyeState;

        [SerializeField]
        private bool customTime;

        [SerializeField]
        private float customTimeValue;

        private EyeState oldEyeState;
        
        public override void Execute()
        {
            oldEyeState = handler.TargetState;
            // The cast lets the conditional yield a nullable float, so null is passed when
            // customTime is off. Undo passes no time.
            handler.TransitionTo(eyeState, customTime ? (float?)customTimeValue : null);
        }

        public override void Undo()
        {
            handler.TransitionTo(oldEyeState);
        }
    }
}
