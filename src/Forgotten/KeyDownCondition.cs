/*
 * Condition true only in the frame the key is pressed, read through Unity's legacy Input class.
 */
using System;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class KeyDownCondition : ConditionBase
    {
        [SerializeField]
        private KeyCode key;
            
        public override bool IsSatisfied() => Input.GetKeyDown(key);
    }
}
