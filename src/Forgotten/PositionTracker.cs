/*
 * Copies Target's world position onto this object each frame, not its rotation; a null Target
 * leaves it in place.
 */
using UnityEngine;

namespace Forgotten
{
    public class PositionTracker : MonoBehaviour
    {
        [field: SerializeField] public Transform Target { get; set; }

        private void Update()
        {
            if (Target != null)
            {
                transform.position = Target.position;
            }
        }
    }
}
