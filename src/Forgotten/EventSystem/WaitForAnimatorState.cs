/*
 * Suspends a coroutine until an animator layer's current state has the given short name. The
 * string constructor hashes the name once with Animator.StringToHash, and each check compares that
 * hash with shortNameHash, so the name must be the bare state name without a layer prefix. During
 * a transition the current state is still the source state.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten.EventSystem
{
    public class WaitForAnimatorState : CustomYieldInstruction
    {
        readonly Animator animator;
        readonly int stateHash;
        readonly int layerIndex;

        public override bool keepWaiting
        {
            get
            {
                var info = animator.GetCurrentAnimatorStateInfo(layerIndex);
                return info.shortNameHash != stateHash;
            }
        }

        public WaitForAnimatorState(
            [NotNull] Animator animator, [NotNull] string stateName, int layerIndex = 0)
            : this(animator, Animator.StringToHash(stateName), layerIndex) { }

        public WaitForAnimatorState(
            [NotNull] Animator animator, int stateHash, int layerIndex = 0)
        {
            this.animator   = animator;
            this.stateHash  = stateHash;
            this.layerIndex = layerIndex;
        }
    }
}
