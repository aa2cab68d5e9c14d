/*
 * Looks up components from one GameObject by type and search strategy, and keeps each hit keyed by
 * both so that a repeat lookup skips the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// Finds components from one GameObject and remembers what it found, until that is destroyed.
    /// </summary>
    public class ComponentCache
    {
        private readonly GameObject origin;
        private readonly Dictionary<(Type, SearchStrategy), Component> found = new Dictionary<(Type, SearchStrategy), Component>();

        public ComponentCache(GameObject origin)
        {
            this.origin = origin;
        }

        public T FindComponent<T>(SearchStrategy strategy)
        {
            var key = (typeof(T), strategy);
            // A cached component that was destroyed compares equal to null, so the lookup falls
            // through to a new search.
            if (found.TryGetValue(key, out var component) && component != null) return (T)(object)component;

            component = strategy.Search(origin).FirstOrDefault(c => c is T);
            // Misses are not stored, so the next call searches again.
            if (component != null) found[key] = component;
            return component is T match ? match : default;
        }
    }
}
