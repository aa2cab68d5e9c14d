/*
 * Builds Phase 1's portal pair and culling setup. The player's "Main Camera" child becomes the
 * culling camera, and the player gets a PortalablePlayer. PortalEnd makes each end with a trigger
 * box, a screen, a child camera and a PortalCamera, and the two ends are then linked as each
 * other's partner. A culling volume with an out-of-bounds margin and two wall renderers surrounds
 * the room.
 */
using Forgotten;
using Koenigz.PerfectCulling;
using Koenigz.PerfectCulling.Demos;
using Portals;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Phase 1's portals and culling: a portal ahead and to the left of the player leads to its partner in the far corner, facing +x,
        /// outside the culling volume around the room; the player's camera is the main camera and the culling camera.</summary>
        public static void Phase1Portals()
        {
            var player = Object.FindObjectOfType<PlayerController>();
            // Transform.Find with a plain name searches only direct children of the player.
            var head = player.transform.Find("Main Camera").gameObject;
            head.AddComponent<PerfectCullingCamera>();
            player.gameObject.AddComponent<PortalablePlayer>();

            var near = PortalEnd("Portal A", new Vector3(-6f, 1f, 12f), 0f);
            var far = PortalEnd("Portal B", new Vector3(-15f, 1f, -15f), 90f);
            EngineHost.SetField(near, "otherPortal", far);
            EngineHost.SetField(far, "otherPortal", near);

            var volume = new GameObject("Culling Volume");
            volume.transform.position = new Vector3(0f, 1.5f, 0f);
            // The volume spans x and z from -10 to 10 and height -0.5 to 3.5, so Portal B at (-15,
            // 1, -15) lies outside it, even with the 2-unit margin.
            volume.AddComponent<PerfectCullingVolume>().volumeSize = new Vector3(20f, 4f, 20f);
            volume.AddComponent<OutOfBoundsCulling>().Margin = new Vector3(2f, 2f, 2f);
            foreach (var wall in new[] { "North Wall", "South Wall" })
                Child(volume, wall).AddComponent<MeshRenderer>();
        }

        private static Portal PortalEnd(string name, Vector3 position, float yaw)
        {
            var go = new GameObject(name);
            // A yaw of 90° turns the end's forward from +z to +x.
            go.transform.SetPositionAndRotation(position, Quaternion.Euler(0f, yaw, 0f));
            var trigger = go.AddComponent<BoxCollider>();
            trigger.size = new Vector3(2f, 3f, 1f);
            trigger.isTrigger = true;
            var screen = Child(go, "Screen");
            screen.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
            // The screen is scaled to match the trigger's 2 by 3 face.
            screen.transform.localScale = new Vector3(2f, 3f, 0.01f);
            screen.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Universal Render Pipeline/Unlit"));
            Child(go, "Portal Camera").AddComponent<Camera>();
            go.AddComponent<PortalCamera>();
            return go.AddComponent<Portal>();
        }
    }
}
