using System.Collections.Generic;
using UnityEngine;

namespace Forgotten.EventSystem
{
    /// <summary>
    /// Keeps track of the colliders inside the trigger on this GameObject.
    /// </summary>
    public class TriggerChecker : MonoBehaviour
    {
        private readonly HashSet<Collider> inside = new HashSet<Collider>();

        public bool InTrigger(Collider other) => inside.Contains(other);

        private void OnTriggerEnter(Collider other) => inside.Add(other);

        private void OnTriggerExit(Collider other) => inside.Remove(other);

        private void OnDisable() => inside.Clear();
    }
}
