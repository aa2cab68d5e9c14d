/*
 * Counts Current up toward Duration while its state is running; Step stops it at Duration and
 * switches the state to finished.
 */
using System;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// A named countdown of Duration seconds that advances only while running, and finishes when Current
    /// reaches Duration.
    /// </summary>
    [Serializable]
    public class Timer
    {
        public enum State
        {
            stopped,
            running,
            finished
        }

        [SerializeField]
        private string name;

        [SerializeField]
        private float duration;

        [SerializeField]
        private State runState;

        /// <summary>
        /// Not serialized, so it starts at 0; Reset sets it back without touching the state.
        /// </summary>
        private float current;

        public string Name => name;

        public float Duration => duration;

        public float Current
        {
            get => current;
            set => current = value;
        }

        public State RunState
        {
            get => runState;
            set => runState = value;
        }

        public void Reset() => current = 0;

        public void Step(float deltaTime)
        {
            if (runState != State.running) return;

            // Example: Duration 5, Current 4.9 and a step of 0.2 give 5 and finish; a Duration of
            // 0 finishes on the first running step.
            current = Mathf.Min(current + deltaTime, duration);
            if (current >= duration) runState = State.finished;
        }
    }
}
