using System;
using System.Collections.Generic;
using System.Linq;

namespace Chinchillada.Foundation
{
    /// <summary>Helpers for sequences and collections.</summary>
    public static class Enumerables
    {
        /// <summary>A sequence of one item.</summary>
        public static IEnumerable<T> Single<T>(T item)
        {
            yield return item;
        }

        /// <summary>Adds the item unless the collection holds it already.</summary>
        public static void AddNew<T>(this ICollection<T> collection, T item)
        {
            if (!collection.Contains(item)) collection.Add(item);
        }

        /// <summary>Adds each item the collection does not hold yet.</summary>
        public static void AddNew<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items) collection.AddNew(item);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items) action(item);
        }

        public static bool IsEmpty<T>(this IEnumerable<T> items) => !items.Any();

        /// <summary>The indices 0 to Count - 1.</summary>
        public static List<int> GetIndices<T>(this ICollection<T> collection) => Enumerable.Range(0, collection.Count).ToList();

        public static bool TryFind<T>(this IEnumerable<T> items, Func<T, bool> predicate, out T found)
        {
            foreach (var item in items)
            {
                if (!predicate(item)) continue;
                found = item;
                return true;
            }

            found = default;
            return false;
        }

        /// <summary>The items that do not match the predicate.</summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> items, Func<T, bool> predicate) => items.Where(item => !predicate(item));

        public static string JoinWithCommas<T>(this IEnumerable<T> items) => string.Join(", ", items);
    }
}
