/*
 * Holds true while a Cinemachine virtual camera, found in the scene, has its enabled flag equal to
 * the configured state.
 */
using System;
using Chinchillada.Foundation;
using Cinemachine;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
    [PublicAPI]
    [Serializable]
    public class CameraEnabledStateCondition : ConditionBase
    {
        /// <summary>
        /// true waits for the camera to be on, false for it to be off.
        /// </summary>
        [SerializeField]
        private bool state;
        
        [OdinSerialize, FindComponent(SearchStrategy.InScene)]
        private CinemachineVirtualCameraBase cam;

        public override bool IsSatisfied() => cam.enabled == state;
    }
}
