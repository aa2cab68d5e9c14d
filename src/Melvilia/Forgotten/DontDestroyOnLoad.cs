/*
 * In Start, marks this object to survive later scene loads.
 */
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Start() => DontDestroyOnLoad(gameObject);
    }
}
