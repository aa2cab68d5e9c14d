/*
 * Switches a Cinemachine virtual camera to a set priority and enabled flag, and remembers the
 * prior values so Undo can put them back.
 */
using System;
using Chinchillada.Foundation;
using Cinemachine;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace Forgotten
{
    [PublicAPI]
    [Serializable]
    public class CameraTransitionAction : ActionBase
    {
        [SerializeField]
        private bool enabled = true;

        [SerializeField]
        private int priority;
        
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private CinemachineVirtualCameraBase cam;

        /// <summary>
        /// Set by Execute; before any Execute they hold 0 and false, and those are what Undo would
        /// apply.
        /// </summary>
        private int oldPriority;
        private bool oldEnabled;
        
        public override void Execute()
        {
            // Each Execute overwrites the saved values, so Undo restores only what the latest call
            // replaced.
            oldPriority = cam.Priority;
            cam.Priority = priority;

            oldEnabled = cam.enabled;
            cam.enabled = enabled;
        }
        public override void Undo()
        {
            cam.Priority = oldPriority;
            cam.enabled = oldEnabled;
        }
    }
}
