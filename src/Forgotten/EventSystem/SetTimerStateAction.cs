/*
 * Looks up a named timer in the scene's timers manager and sets its run state, optionally
 * resetting it first. Execute records both the run state and the current time before changing
 * anything, so Undo restores both even after a reset changed the time.
 */
using System;
using System.Collections;
using System.Linq;
using Chinchillada.Foundation;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class SetTimerStateAction : ActionBase
    {
        [SerializeField, NotNull, FindComponent(SearchStrategy.InScene)]
        private TimersManager timersManager;
        
        [SerializeField, ValueDropdown(nameof(GetTimers)), NotNull]
        private string name;
        
        [SerializeField]
        private Timer.State state;

        [SerializeField]
        private bool resetToStart = false;
        
        private Timer.State oldState;

        private float oldTime;

        #region IAction

        public override void Execute()
        {
            var timer = timersManager.GetTimerByName(name);
            oldState = timer.RunState;
            oldTime = timer.Current;

            if (resetToStart) timer.Reset();
            
            timer.RunState = state;
        }

        public override void Undo()
        {
            // The timer is looked up again by name rather than kept from Execute.
            var timer = timersManager.GetTimerByName(name);
            timer.RunState = oldState;
            timer.Current = oldTime;
        }

        #endregion // IAction

        [UsedImplicitly]
        IEnumerable GetTimers()
        {
            // Feeds the name dropdown. While no manager is assigned, it offers an empty list
            // instead of reading Timers.
            return timersManager.SafeIsUnityNull() ? new string[] { } : timersManager.Timers.Select(t => t.Name);
        }
    }
}
