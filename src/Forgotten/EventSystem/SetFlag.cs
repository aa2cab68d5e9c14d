/*
 * Sets a shared bool flag from the scene's flag bank to a fixed value, remembering the old value
 * so Undo restores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class SetFlag : ActionBase
    {
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private FlagBank flagBank;
        
        [SerializeField, ValueDropdown(nameof(GetSharedBools)), SuffixLabel("@Value")]
        private SharedBool flag;

        [SerializeField]
        private bool value;

        private bool oldValue;

        private IEnumerable<ValueDropdownItem> GetSharedBools()
        {
            var sharedFlags = flagBank.Flags;
            // The dropdown label drops everything up to and including the first underscore, so
            // "Hall_DoorOpen" shows as "DoorOpen". A name with no underscore stays whole, since
            // IndexOf gives -1 and Substring(0) keeps all of it.
            Func<SharedBool, string> removeSceneName = f => f.name.Substring(f.name.IndexOf('_') + 1);
            return sharedFlags.Select(f => new ValueDropdownItem(removeSceneName(f), f));
        }
        
        #region ActionBase

        public override void Execute()
        {
            oldValue   = flag.Value;
            flag.Value = value;
        }

        public override void Undo()
        {
            flag.Value = oldValue;
        }

        #endregion // ActionBase
    }
}
