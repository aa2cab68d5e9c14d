/*
 * An asset type that holds a Transform reference and can be created from the asset menu.
 */
namespace Forgotten.UI
{
    using Chinchillada.Foundation;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Welvatec/References/Transform")]
    public class TransformReference : ReferenceAsset<Transform> { }
}
