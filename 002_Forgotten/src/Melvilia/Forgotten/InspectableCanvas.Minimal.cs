using UnityEngine;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// The inspect screen as the pause menu reads it, until its own file builds: nothing is inspected.
    /// </summary>
    public class InspectableCanvas : MonoBehaviour
    {
        private bool isInspecting;

        public bool IsInspecting => isInspecting;
    }
}
