/*
 * Combines several filters so an item passes only when every one of them validates it. Make
 * collapses the trivial cases: no filters gives a VoidFilter, and a single filter is returned
 * unwrapped.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;

namespace Forgotten
{
    public class AndFilter<T> : IFilter<T>
    {
        private readonly IReadOnlyList<IFilter<T>> filters;

        private AndFilter(IReadOnlyList<IFilter<T>> filters)
        {
            this.filters = filters;
        }

        public static IFilter<T> Make(params IFilter<T>[] filters)
        {
            // Nothing to filter on
            if (filters == null || filters.IsEmpty())
                return new VoidFilter<T>();
            
            // Just one filter, no need to wrap this
            if (filters.Length == 1)
                return filters.First();
            
            return new AndFilter<T>(filters);
        }

        /// <summary>
        /// All stops at the first filter that rejects the item.
        /// </summary>
        public bool Validate(T item) => filters.All(filter => filter.Validate(item));
    }
}
