/*
 * Holds true while a chalkboard controller in the scene is in the chosen state. The default is
 * Finished, so by default the condition waits until stage 2 has played out.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
    [PublicAPI]
    [Serializable]
    public class ChalkboardStateCondition : ConditionBase
    {
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private ChalkboardController chalkboard;
        
        [SerializeField]
        private ChalkboardController.State state = ChalkboardController.State.Finished;

        public override bool IsSatisfied()
        {
            return chalkboard.CurrentState == state;
        }
    }
}
