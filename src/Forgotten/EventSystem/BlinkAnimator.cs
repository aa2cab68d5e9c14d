/*
 * Drives eye opening and closing on an Animator through a bool parameter and sets the animation
 * speed through a float parameter. Callers start a blink with OpenRoutine or CloseRoutine and
 * yield the returned instruction to wait until the named open or closed state is reached. The
 * audio manager's blink sound starts on close and stops on open and on Awake. Speed overrides are
 * kept in a collection keyed by context and speed, and the entry returned by Peek sets the speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvilia.Forgotten.Audio;
using Chinchillada;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class BlinkAnimator : ChinchilladaBehaviour
    {
        [SerializeField, FindComponent]
        private Animator animator;
        
        [SerializeField]
        private int layerIndex;
        
        [SerializeField]
        private string openEyesParameter = "IsOpeningEyes";
        
        [Tooltip("This needs to be the name of the state in the animation state machine when the eyes are fully open.")]
        [SerializeField]
        private string openEyesState = "EyesAreOpen";
        
        [Tooltip("This needs to be the name of the state in the animation state machine when the eyes are fully closed.")]
        [SerializeField]
        private string closedEyesState = "EyesAreClosed";

        [SerializeField]
        private string speedParameter = "speed";

        [SerializeField]
        private float defaultSpeed = 1f;

        private LIFOCollection<SpeedOverride> overrideStack
            = new LIFOCollection<SpeedOverride>();

        public struct SpeedOverride
        {
            public object Context { get; }
            public float  Speed   { get; }

            public SpeedOverride(object context, float speed)
            {
                Context = context;
                Speed   = speed;
            }
        }

        public void AddSpeedOverride(object context, float speed)
        {
            var speedOverride = new SpeedOverride(context, speed);

            // Removing an equal entry first keeps one entry per pair and moves it to the top when
            // it is re-added. Structs compare by field values, so an equal entry has the same
            // context and the same speed.
            overrideStack.Remove(speedOverride);
            overrideStack.Add(speedOverride);
            
            UpdateSpeedOverride();
        }

        /// <summary>
        /// Only an override that matches both context and speed is removed. For example, adding
        /// (menu, 2) and then removing (menu, 1) leaves the 2 in force.
        /// </summary>
        public void RemoveSpeedOverride(object context, float speed)
        {
            var speedOverride = new SpeedOverride(context, speed);
            overrideStack.Remove(speedOverride);
            UpdateSpeedOverride();
        }
        
        protected override void Awake()
        {
            base.Awake();
            AudioManager._instance.StopBlink();
        }
        
        public WaitForAnimatorState OpenRoutine()
        {
            Open();
            AudioManager._instance.StopBlink();
            // The instruction keeps waiting until the layer's current state is the open state, so
            // a coroutine yielding it resumes only once the eyes are fully open.
            return new WaitForAnimatorState(animator, openEyesState, layerIndex);
        }
        
        public WaitForAnimatorState CloseRoutine()
        {
            Close();
            AudioManager._instance.BeginBlink();
            return new WaitForAnimatorState(animator, closedEyesState, layerIndex);
        }

        public void Open() { SetOpen(true); }
        public void Close() { SetOpen(false); }

        public bool IsOpen() { return IsState(openEyesState); }
        public bool IsClosed() { return IsState(closedEyesState); }

        private void SetOpen(bool open)
        {
            animator.SetBool(openEyesParameter, open);
        }

        private bool IsState(string stateName)
        {
            return animator.GetCurrentAnimatorStateInfo(layerIndex).IsName(stateName);
        }

        private void UpdateSpeedOverride()
        {
            var speed = GetSpeed();
            animator.SetFloat(speedParameter, speed);
        }

        /// <summary>
        /// Uses defaultSpeed only when no override is stored. Otherwise the override at Peek
        /// decides, whatever the default is.
        /// </summary>
        private float GetSpeed()
        {
            if (!overrideStack.Any()) return defaultSpeed;
            return overrideStack.Peek().Speed;
        }
    }
}
