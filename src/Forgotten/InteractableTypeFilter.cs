/*
 * Passes an interactable only when it is of type TType or derives from it.
 */
using System;

namespace Forgotten
{
    [Serializable]
    public class InteractableTypeFilter<TType> : IFilter<IInteractable>
        where TType : IInteractable
    {
        public bool Validate(IInteractable item) => 
            item is TType;
    }
}
