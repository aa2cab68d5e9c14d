/*
 * Sets the scene's time manager to given hours, minutes and seconds over a transition. Undo
 * returns to the recorded actual time over the same transition.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class SetTimeAction : ActionBase
    {
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private TimeManager timeManager;

        [SerializeField]
        private int hours;

        [SerializeField]
        private int minutes;

        [SerializeField]
        private int seconds;

        [SerializeField]
        private float transitionTime;

        private float oldTime;

        #region IAction

        public override void Execute()
        {
            // The old time is kept as a single float, so Undo uses the float overload of SetTime
            // rather than hours, minutes and seconds.
            oldTime = timeManager.ActualTime;
            timeManager.SetTime(hours, minutes, seconds, transitionTime);
        }

        public override void Undo()
        {
            timeManager.SetTime(oldTime, transitionTime);
        }

        #endregion // IAction
    }
}
