/*
 * Base for dialogue canvases. It adds an abstract Clear, fills FindComponent-marked fields in
 * Awake, and stores Odin-serialized fields in a hidden SerializationData blob that Unity's
 * serialization callbacks write and read.
 */
using Chinchillada.Foundation;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using Yarn.Unity;

namespace Dialogue
{
    public abstract class DialogueUIBase : DialogueUIBehaviour, ISerializationCallbackReceiver, ISupportsPrefabSerialization
    {
        [SerializeField, HideInInspector]
        private SerializationData serializationData;
        
        public abstract void Clear();
        
        /// <summary>
        /// Subclasses that override Awake must call this base to keep their components resolved.
        /// </summary>
        protected virtual void Awake()
        {
            FindComponents();
        }

        public virtual void FindComponents()
        {
            ComponentFinderAttribute.ApplyAttribute<ComponentFinderAttribute>(this);
        }
    
        SerializationData ISupportsPrefabSerialization.SerializationData 
        {
            get => serializationData;
            set => serializationData = value;
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize() {
            // Unity's overloaded comparison makes this false for a destroyed object, which skips
            // Odin's step in that case.
            if (this != null) {
                UnitySerializationUtility.DeserializeUnityObject(this, ref this.serializationData);
            }
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize() {
            if (this != null) {
                UnitySerializationUtility.SerializeUnityObject(this, ref this.serializationData);
            }
        }
    }
}
