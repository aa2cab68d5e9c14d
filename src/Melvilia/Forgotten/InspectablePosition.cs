using UnityEngine;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// The anchor an inspected object is held at; DeactivateTransform is where it goes when put away.
    /// </summary>
    public class InspectablePosition : MonoBehaviour
    {
        [SerializeField] private Transform deactivateTransform;

        public Transform DeactivateTransform => deactivateTransform;
    }
}
