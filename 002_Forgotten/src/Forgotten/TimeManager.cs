using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// The game's clock; the minimum its callers here need.
    /// </summary>
    public class TimeManager : MonoBehaviour
    {
        public float TimeScale { get; set; } = 1f;
    }
}
