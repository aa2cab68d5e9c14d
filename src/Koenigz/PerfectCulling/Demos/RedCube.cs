/*
 * Logs each time the component is enabled or disabled, naming Camera.current, or "null" when no
 * camera is rendering, so toggling can be watched in the console.
 */
using UnityEngine;

namespace Koenigz.PerfectCulling.Demos
{
    public class RedCube : MonoBehaviour
    {
        private void OnEnable()
        {
            Debug.Log("I'm the RedCube script and I was just enabled! Camera: " + (Camera.current == null ? "null" : Camera.current.name), this.gameObject);
        }

        private void OnDisable()
        {
            Debug.Log("I'm the RedCube script and I was just disabled! Camera: " + (Camera.current == null ? "null" : Camera.current.name), this.gameObject);
        }
    }
}
