/*
 * A ScriptableObject asset holding a list of words and exposing it as IList<string>. Each
 * collection operation forwards to the inner list, so order, duplicates, index bounds and
 * exceptions follow List<string>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Chinchillada.Foundation;
using Sirenix.OdinInspector;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Forgotten
{
    [CreateAssetMenu]
    public class WordGroup : SerializedScriptableObject, IList<string>
    {
        [SerializeField] private List<string> words;

        public IEnumerator<string> GetEnumerator()
        {
            return words.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable) words).GetEnumerator();
        }

        public void Add(string item)
        {
            words.Add(item);
        }

        public void Clear()
        {
            words.Clear();
        }

        public bool Contains(string item)
        {
            return words.Contains(item);
        }

        /// <summary>
        /// Copies in list order from arrayIndex on; the array needs room for Count items from
        /// there.
        /// </summary>
        public void CopyTo(string[] array, int arrayIndex)
        {
            words.CopyTo(array, arrayIndex);
        }

        public bool Remove(string item)
        {
            return words.Remove(item);
        }

        public int Count => words.Count;
        /// <summary>
        /// Reports writable, so callers may add, insert and remove words at runtime, which edits
        /// the asset's list in place.
        /// </summary>
        public bool IsReadOnly => false;

        public int IndexOf(string item)
        {
            return words.IndexOf(item);
        }

        public void Insert(int index, string item)
        {
            words.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            words.RemoveAt(index);
        }

        public string this[int index]
        {
            get => words[index];
            set => words[index] = value;
        }
    }
}
