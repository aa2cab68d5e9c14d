/*
 * An action that enables or disables every TaggedObject matching the TagSelector's include and
 * exclude tags. The objects come from the scene's TagReferenceManager.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace Melvilia.Forgotten {
    [Serializable]
    public class SetTagActiveAction : ActionBase {
        [SerializeField] [FindComponent(SearchStrategy.InScene)] [Tooltip("The tag manager that holds all the tag references")]
        private TagReferenceManager tagReferenceManager;

        [SerializeField]
        private TagSelector tagSelector;

        [SerializeField] [Tooltip("Should the tagged objects be enabled or disabled?")]
        private bool setToActive;
        
        [SerializeField]
        public override void Execute() {
            // The set of tagged objects comes from the manager's Awake scan, which includes
            // inactive objects, so hidden tagged objects can be re-enabled here.
            foreach (var taggedObject in tagReferenceManager.Get(tagSelector.IncludeTags, tagSelector.ExcludeTags)) {
                taggedObject.gameObject.SetActive(setToActive);
            }
        }
    }
}
