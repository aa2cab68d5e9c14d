using System.Collections;
using System.Collections.Generic;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// A collection whose newest item comes first; any item can be removed, wherever it is.
    /// </summary>
    public class LIFOCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public void Add(T item) => items.Add(item);

        public bool Remove(T item) => items.Remove(item);

        /// <summary>The newest item.</summary>
        public T Peek() => items[items.Count - 1];

        public IEnumerator<T> GetEnumerator()
        {
            for (var i = items.Count - 1; i >= 0; i--) yield return items[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
