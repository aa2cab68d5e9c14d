/*
 * Registers this object with a persistor tag in Awake, using the chosen duplicate and replacement
 * strategies. Only when registration succeeds is the target kept across scene loads.
 */
using Chinchillada.Foundation;
using QFSW.QC;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten {
    public class ObjectPersistor : MonoBehaviour {
        
        [SerializeField]
        [FindComponent(SearchStrategy.Self)]
        private Transform target;

        [SerializeField]
        private PersistorTag persistorTag;

        [SerializeField]
        private DuplicateStrategy duplicateStrategy;

        [SerializeField]
        private bool doNotDestroyOnLoad = true;

        [SerializeField]
        private ReplacementStrategy replacementStrategy = ReplacementStrategy.DestroyOld;

        public Transform Target => target;
        
        private void Awake() {
            // first try to register yourself as a persistor
            
            if (persistorTag.TryRegister(this, duplicateStrategy, replacementStrategy) == false) {
                return;
            }

            if (doNotDestroyOnLoad) {
                ApplyDoNotDestroyOnLoad();
            }
        }

        private void ApplyDoNotDestroyOnLoad() {
            // The target is moved to the scene root first, because Unity's DontDestroyOnLoad only
            // keeps root objects.
            target.parent = null;
            DontDestroyOnLoad(target.gameObject);
        }
    }
}
