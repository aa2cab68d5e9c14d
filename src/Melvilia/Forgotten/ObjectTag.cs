/*
 * An empty ScriptableObject asset whose identity alone serves as a tag.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Melvilia.Forgotten {
    [CreateAssetMenu(menuName = "Scrobs/ObjectTag")]
    public class ObjectTag : SerializedScriptableObject {
    }
}
