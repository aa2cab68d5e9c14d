using System;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// Represents a group of words from which the stages for the minigame are constructed.
    /// </summary>
    [Serializable]
    public class WordModel
    {
        public WordGroup Group { get; set; }
        public string CorrectWord { get; set; }
        /// <summary>
        /// Lazily filtered on each enumeration, so changing CorrectWord later changes which words
        /// count as incorrect.
        /// </summary>
        public IEnumerable<string> IncorrectWords => Group.Except(word => word == CorrectWord);

        public override string ToString()
        {
            return "Correct: " + CorrectWord + ", Incorrect: " + string.Join(", ", IncorrectWords);
        }
    }
}
