/*
 * A component carrying a list of ObjectTag assets; Matches reports whether a given tag is in that
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;

namespace Melvilia.Forgotten {
    public class TaggedObject : ChinchilladaBehaviour {
        public IEnumerable<ObjectTag> objectTag = new List<ObjectTag>();

        public bool Matches(ObjectTag tag) => objectTag.Contains(tag);
    }
}
