using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

namespace Chinchillada.Foundation
{
    /// <summary>Random choices from sequences, drawn from UnityEngine.Random.</summary>
    public static class RandomExtensions
    {
        /// <summary>Shuffles the list in place (Fisher-Yates).</summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        /// <summary>
        /// Shuffles the list in place and returns it. A sequence is shuffled by LINQ's own
        /// Enumerable.Shuffle, or by RandomOrder.
        /// </summary>
        public static List<T> Shuffle<T>(this List<T> list)
        {
            ((IList<T>)list).Shuffle();
            return list;
        }

        /// <summary>The items in a random order, leaving the source as it is.</summary>
        public static IEnumerable<T> RandomOrder<T>(this IEnumerable<T> items) => items.ToList().Shuffle();

        public static T ChooseRandom<T>(this IEnumerable<T> items)
        {
            var list = items as IList<T> ?? items.ToList();
            return list[Random.Range(0, list.Count)];
        }

        /// <summary>Count different items at random (fewer when the sequence is shorter).</summary>
        public static IEnumerable<T> ChooseRandomDistinct<T>(this IEnumerable<T> items, int count) => items.RandomOrder().Take(count);

        /// <summary>Yields random items, removing each from the list as it is yielded.</summary>
        public static IEnumerable<T> GrabRandomElements<T>(this IList<T> list)
        {
            while (list.Count > 0)
            {
                var index = Random.Range(0, list.Count);
                var item = list[index];
                list.RemoveAt(index);
                yield return item;
            }
        }
    }
}
