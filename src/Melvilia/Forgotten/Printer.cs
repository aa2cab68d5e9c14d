/*
 * Writes the given message to the Unity console through Debug.Log.
 */
using UnityEngine;

namespace Melvilia.Forgotten {
    public class Printer : MonoBehaviour {

        public void Print(string message) {
            Debug.Log(message);
        }
    }
}
