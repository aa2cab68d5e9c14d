/*
 * Condition that holds when the controller Rewired reports as last active has a type in the
 * configured list.
 */
using System;
using System.Collections.Generic;
using Forgotten.EventSystem;
using UnityEngine;
using Rewired;

namespace Forgotten
{
    [Serializable]
    public class LastActiveControllerTypeCondition : ConditionBase
    {
        [SerializeField] 
        private List<ControllerType> controllerTypes;
        
        public override bool IsSatisfied()
        {
            var currentController = ReInput.controllers.GetLastActiveController();
            return controllerTypes.Contains(currentController.type);
        }
    }
}
