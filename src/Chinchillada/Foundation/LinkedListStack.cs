using System.Collections.Generic;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// A stack that can also remove an item from anywhere in it.
    /// </summary>
    public class LinkedListStack<T>
    {
        private readonly LinkedList<T> items = new LinkedList<T>();

        public int Count => items.Count;

        public void Push(T item) => items.AddFirst(item);

        public T Peek() => items.First.Value;

        public bool Remove(T item) => items.Remove(item);
    }
}
