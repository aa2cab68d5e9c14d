/*
 * Serializable action that, when executed, assigns a configured time scale to the TimeManager
 * found in its children.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// Action that sets the time manager's time scale.
    /// </summary>
    [Serializable]
    public class SetTimeScaleAction : ActionBase
    {
        [SerializeField, FindComponent(SearchStrategy.InChildren)] private TimeManager timeManager;
        [SerializeField] private float timeScale = 1f;
        
        public override void Execute()
        {
            // This writes the TimeManager's TimeScale property, not Unity's Time.timeScale.
            timeManager.TimeScale = timeScale;
        }
    }
}
