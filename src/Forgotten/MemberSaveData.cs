/*
 * Save record for one family member, stored under a key through SavableValue. It holds a list of
 * collected photo indices and the selected index, where -1 means none, and its methods change that
 * value in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten
{
    public sealed class MemberSaveData : SavableValue<MemberSaveData.Data>
    {
        [Serializable]
        public class Data
        {
            [Tooltip("The indices of the photos that have been unlocked/collected by the player so far.\n" +
                     "The indices here are indices to the list of photos found in a Family Member Definition.")]
            public List<int> UnlockedIndices = new List<int>();

            [Tooltip("The index of the photo that the player has selected to use in the family tree.")]
            public int SelectedIndex = -1;
        }

        public MemberSaveData(string key) : base(key)
        {
            // Every record starts empty: no photos collected and selection -1.
            Value = new Data();
        }
        
        public void Collect(int index)
        {
            Value.UnlockedIndices.AddNew(index);
        }

        public void Select(int index)
        {
            Value.SelectedIndex = index;
        }

        /// <summary>
        /// True only when nothing is selected yet and at least one photo has been collected.
        /// </summary>
        public bool CanBeSelected() => Value.SelectedIndex == -1 && Value.UnlockedIndices.Any();

        public void ResetData()
        {
            ResetSelection();
            ResetIndices();
        }

        public void ResetSelection()
        {
            Value.SelectedIndex = -1;
        }

        public void ResetIndices()
        {
            // Leaves a null list as null instead of throwing.
            Value.UnlockedIndices?.Clear();
        }
    }
}
