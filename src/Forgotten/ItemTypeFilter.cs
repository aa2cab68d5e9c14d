/*
 * Passes interactables whose Type is in a configured list of ItemType assets. Make returns one
 * shared VoidFilter for a null or empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.Serialization;

namespace Forgotten
{
    [Serializable]
    public class ItemTypeFilter : IFilter<IInteractable>
    {
        private static IFilter<IInteractable> voidFilter = new VoidFilter<IInteractable>();

        [OdinSerialize]
        private IReadOnlyList<ItemType> types;
        
        private ItemTypeFilter(IReadOnlyList<ItemType> types)
        {
            this.types = types;
        }

        public static IFilter<IInteractable> Make(IReadOnlyList<ItemType> types)
        {
            if (types == null || !types.Any())
                return voidFilter;

            return new ItemTypeFilter(types);
        }

        /// <summary>
        /// Membership uses the list's default equality on ItemType assets.
        /// </summary>
        public bool Validate(IInteractable item) => types.Contains(item.Type);
    }
}
