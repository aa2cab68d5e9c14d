/*
 * Condition true in every frame the key is held down, read through Unity's legacy Input class.
 */
using System;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class KeyPressedCondition : ConditionBase
    {
        [SerializeField]
        private KeyCode key;
        
        public override bool IsSatisfied() => Input.GetKey(key);
    }
}
