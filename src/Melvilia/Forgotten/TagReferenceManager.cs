/*
 * Collects every TaggedObject in the scene once on Awake and filters them by include and exclude
 * tags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Melvilia.Forgotten {
    public class TagReferenceManager : MonoBehaviour {

        private void Awake() {
            Populate();
        }

        public TaggedObject[] allTaggedObjects;
        
        public IEnumerable<TaggedObject> Get(IEnumerable<ObjectTag> includeTags, IEnumerable<ObjectTag> excludeTags) {
            // An object must carry every include tag and no exclude tag. An empty include list
            // passes everything not excluded.
            return allTaggedObjects.Where(taggedObject => includeTags.All(taggedObject.Matches) && !excludeTags.Any(taggedObject.Matches));
        }

        void Populate() {
            allTaggedObjects = FindObjectsOfType<TaggedObject>(true);
        }


    }
}
