/*
 * A serializable pair of tag lists that TagReferenceManager.Get uses as its include and exclude
 * filters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Melvilia.Forgotten {
    [Serializable]
    public class TagSelector {
        [Tooltip("Tag to affect")]
        public IEnumerable<ObjectTag> IncludeTags = new List<ObjectTag>();

        [Tooltip("Tags not to affect. If includeTags is empty, this will select all BUT the exclude tags!")]
        public IEnumerable<ObjectTag> ExcludeTags = new List<ObjectTag>();
    }
}
