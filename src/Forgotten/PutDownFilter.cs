/*
 * Accepts an interactable only when it is a put-down target with an empty spot whose item type
 * matches the serialized type.
 */
using UnityEngine;

namespace Forgotten
{
    [System.Serializable]
    public class PutDownFilter : IFilter<IInteractable>
    {
        [SerializeField]
        private ItemType type;

        public PutDownFilter() {}
        public PutDownFilter(ItemType type)
        {
            this.type = type;
        }

        public bool Validate(IInteractable item)
        {
            // Null or non-put-down items fail the type pattern and return false.
            return item is IPutDownInteractable putDownInteractable &&
                   putDownInteractable.HasEmptySpot &&
                   putDownInteractable.Type == type;
        }
    }
}
