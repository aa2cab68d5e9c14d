/*
 * Checks whether an Animator's current state on a chosen layer is the configured eyes-open or
 * eyes-closed state. IsSatisfied maps the State field to one of two editable state names, then
 * asks the layer's current AnimatorStateInfo whether it has that name.
 */
using System;
using Chinchillada.Foundation;
using DG.Tweening;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten
{
    [PublicAPI]
    [Serializable]
    public class AnimatorEyeStateCondition: ConditionBase
    {
        private enum State
        {
            Open,
            Closed
        }
        
        [SerializeField]
        private State state;
        
        [SerializeField]
        private string eyesOpenState = "EyesAreOpen";
        
        [SerializeField]
        private string eyesClosedState = "EyesAreClosed";
        
        [SerializeField, FindComponent]
        private Animator animator;

        [SerializeField]
        private int layer;

        public override bool IsSatisfied()
        {
            // Reads the state the layer is in now; layer 0 is the Animator's base layer.
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layer);
            string stateName = GetStateName();
            return info.IsName(stateName);
        }

        private string GetStateName()
        {
            return state switch
            {
                State.Open => eyesOpenState,
                State.Closed => eyesClosedState,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }
}
