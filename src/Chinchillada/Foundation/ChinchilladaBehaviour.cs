using Sirenix.OdinInspector;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// Base behaviour of the game: on Awake it fills its [FindComponent] fields and those of the
    /// objects under its [FindNestedComponents] fields.
    /// </summary>
    public abstract class ChinchilladaBehaviour : SerializedMonoBehaviour, IComponent
    {
        /// <summary>Subclasses overriding Awake call the base so their component fields get filled.</summary>
        protected virtual void Awake()
        {
            FindComponents();
        }

        public virtual void FindComponents()
        {
            ComponentFinderAttribute.ApplyAttribute<ComponentFinderAttribute>(this);
        }
    }
}
