/*
 * Action that passes its serialized ITimeOfDay to the TimeManager's SetTime when executed.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class SetTimeAction : ActionBase
    {
        [SerializeField, FindComponent(SearchStrategy.InChildren)] private TimeManager timeManager;
        [OdinSerialize] private ITimeOfDay target;

        public override void Execute()
        {
            timeManager.SetTime(target);
        }
    }
}
