/*
 * Serializable action that writes one Animator parameter when executed. The chosen parameter type
 * decides which value field is used, and the inspector shows only that field. For a trigger, true
 * sets it and false resets it, clearing a trigger that has not been consumed yet. A type outside
 * the four handled cases logs an error and throws.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class SetAnimatorParameterAction : ActionBase
    {
        [SerializeField, FindComponent] private Animator animator;
        [SerializeField] private string parameter;
        [SerializeField] private AnimatorControllerParameterType type;
        
        [ShowIf("@this.type == UnityEngine.AnimatorControllerParameterType.Float")]
        [SerializeField] private float floatValue;
        
        [ShowIf("@this.type == UnityEngine.AnimatorControllerParameterType.Bool")]
        [SerializeField] private bool boolValue;
        
        [ShowIf("@this.type == UnityEngine.AnimatorControllerParameterType.Int")]
        [SerializeField] private int integerValue;
        
        /// <summary>
        /// Chooses between setting and resetting the trigger, not a value stored on the Animator.
        /// </summary>
        [ShowIf("@this.type == UnityEngine.AnimatorControllerParameterType.Trigger")]
        [SerializeField] private bool triggerValue;

        public override void Execute()
        {
            switch (type)
            {
                case AnimatorControllerParameterType.Float:
                    animator.SetFloat(parameter, floatValue);
                    break;
                case AnimatorControllerParameterType.Int:
                    animator.SetInteger(parameter, integerValue);
                    break;
                case AnimatorControllerParameterType.Bool:
                    animator.SetBool(parameter, boolValue);
                    break;
                case AnimatorControllerParameterType.Trigger:
                {
                    if (triggerValue)
                    {
                        animator.SetTrigger(parameter);
                    }
                    else
                    {
                        animator.ResetTrigger(parameter);
                    }
                    break;
                }
                // Reached only for a type value outside the four cases above.
                default:
                    Debug.LogError("SetAnimatorParameterAction must have valid type");
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
