using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// The interaction focus as the pause menu switches it, until its own file builds.
    /// </summary>
    public class InteractionFocus : MonoBehaviour
    {
        public bool InteractionOn { get; set; } = true;
    }
}
