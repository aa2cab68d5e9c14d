// Stand-in for Unity's OnMouse* messages: each frame a ray from the main camera through the mouse finds the collider under the pointer.
using System;
using System.Collections;

namespace UnityEngine
{
    internal static class MouseMessages
    {
        private static GameObject hovered, pressed;

        static MouseMessages() => Engine.Resetting += () => hovered = pressed = null;

        internal static void Step()
        {
            var camera = Camera.main;
            GameObject over = null;
            if (camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out var hit, camera.farClipPlane))
                over = hit.collider.gameObject;

            if (hovered != over)
            {
                Send(hovered, "OnMouseExit");
                hovered = over;
                Send(over, "OnMouseEnter");
            }

            if (Input.GetMouseButtonDown(0) && over != null) pressed = over;
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                Send(pressed, "OnMouseUp");
                pressed = null;
            }
        }

        private static void Send(GameObject target, string message)
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (var script in target.GetComponents<MonoBehaviour>())
                if (!script.destroyed && Engine.CallMessage(script, message, Array.Empty<object>()) is IEnumerator routine)
                    Engine.StartCoroutine(script, routine);
        }
    }
}
