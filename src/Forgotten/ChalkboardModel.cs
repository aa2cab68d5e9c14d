using System;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using JetBrains.Annotations;
using Sirenix.Serialization;

namespace Forgotten
{
    /// <summary>
    /// Model that holds the words that will be presented on the chalkboard.
    /// </summary>
    [PublicAPI]
    [Serializable]
    public class ChalkboardModel
    {
        /// <summary>
        /// Copied into an array once, so it does not change if the source sequence changes later.
        /// </summary>
        public WordModel[] Words { get; }
        
        public ChalkboardModel(IEnumerable<WordModel> words)
        {
            Words = words.ToArray();
        }
    }
}
