/*
 * Detaches this object to the scene root, keeping its world position.
 */
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class Deparent : MonoBehaviour
    {
        public void DeparentGameObject() => gameObject.transform.parent = null;
    }
}
