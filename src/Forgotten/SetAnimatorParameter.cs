/*
 * Wraps Animator setters for one named parameter so a one-argument event can set it.
 */
using UnityEngine;

namespace Forgotten
{
    public class SetAnimatorParameter : MonoBehaviour
    {
        [SerializeField] Animator animator;
        [SerializeField] public string parameterName;

        public void SetBool(bool value)
        {
            animator.SetBool(parameterName, value);
        }

        public void SetFloat(float value)
        {
            animator.SetFloat(parameterName, value);
        }
        
        public void SetTrigger()
        {
            animator.SetTrigger(parameterName);
        }

        public void SetInt(int value)
        {
            animator.SetInteger(parameterName, value);
        }

    }
}
