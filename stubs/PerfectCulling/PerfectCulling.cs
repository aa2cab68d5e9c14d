// Stand-in for Perfect Culling: volume, culling cameras and bake data as plain state; a volume toggles the renderers under it.
using System.Collections.Generic;
using UnityEngine;

namespace Koenigz.PerfectCulling
{
    public class PerfectCullingBakeData : ScriptableObject
    {
    }

    public class PerfectCullingCamera : MonoBehaviour
    {
        public static readonly List<PerfectCullingCamera> AllCameras = new List<PerfectCullingCamera>();

        static PerfectCullingCamera() => Engine.Resetting += AllCameras.Clear;

        private void OnEnable() => AllCameras.Add(this);

        private void OnDisable() => AllCameras.Remove(this);
    }

    /// <summary>The volume's renderers are those under it; a queued toggle culls (false: shows) them all when the queue executes.</summary>
    public class PerfectCullingVolume : MonoBehaviour
    {
        public Vector3 volumeSize = new Vector3(10f, 10f, 10f);

        private PerfectCullingBakeData bakeData;
        private bool? queuedCulled;

        public void SetBakeData(PerfectCullingBakeData newBakeData) => bakeData = newBakeData;

        public void QueueToggleAllRenderers(bool culled) => queuedCulled = culled;

        public void ExecuteQueue(bool immediate)
        {
            if (queuedCulled is bool culled)
                foreach (var renderer in GetComponentsInChildren<Renderer>(true))
                    renderer.enabled = !culled;
            queuedCulled = null;
        }
    }
}
