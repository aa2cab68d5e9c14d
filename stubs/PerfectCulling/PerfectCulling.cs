// Stand-in for Perfect Culling (namespace as the game names it): volume, culling cameras and bake data as plain state.
using System.Collections.Generic;
using UnityEngine;

namespace Pelvarel.PerfectCulling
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

    public class PerfectCullingVolume : MonoBehaviour
    {
        public Vector3 volumeSize = new Vector3(10f, 10f, 10f);

        private PerfectCullingBakeData bakeData;
        private bool? queuedRenderersVisible;
        private bool renderersVisible = true;

        public void SetBakeData(PerfectCullingBakeData newBakeData) => bakeData = newBakeData;

        public void QueueToggleAllRenderers(bool visible) => queuedRenderersVisible = visible;

        public void ExecuteQueue(bool immediate)
        {
            renderersVisible = queuedRenderersVisible ?? renderersVisible;
            queuedRenderersVisible = null;
        }
    }
}
