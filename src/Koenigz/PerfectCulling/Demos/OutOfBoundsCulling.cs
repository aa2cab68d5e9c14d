/*
 * Turns a sibling PerfectCullingVolume off while the tracked camera is outside the volume's box,
 * widened by Margin, and back on when the camera returns. Each LateUpdate it finds a camera if
 * none is set. It then maps the camera position into the box's unit space and tests every axis
 * against ±0.5.
 */
using UnityEngine;

namespace Koenigz.PerfectCulling.Demos
{
    public class OutOfBoundsCulling : MonoBehaviour
    {
        [Header("Allows for some margin of error")]
        public Vector3              Margin;

        [Header("Camera reference, automatically populated at run-time when null")] 
        public Transform            CameraTransformReference;

        private PerfectCullingVolume    volume;

        private void Awake()
        {
            volume = GetComponent<PerfectCullingVolume>();
        }

        private void LateUpdate()
        {
            if (CameraTransformReference == null)
            {
                // Falls back to the first registered PerfectCullingCamera; with none registered,
                // the check is skipped for this frame.
                if (PerfectCullingCamera.AllCameras.Count <= 0)
                {
                    return;
                }
                else
                {
                    CameraTransformReference = PerfectCullingCamera.AllCameras[0].transform;
                }

            }

            var trans = volume.transform;
            // The inverse TRS maps world space into a space where the box, sized volumeSize +
            // Margin, spans -0.5 to 0.5 per axis; for example, a size of 10 on x plus a margin of
            // 2 puts the edge 6 units from the center.
            var mat = Matrix4x4.TRS(trans.position, trans.rotation, volume.volumeSize + this.Margin).inverse;
            var pointInOtherSpace = mat.MultiplyPoint3x4(CameraTransformReference.position);
            var outOfBounds = Mathf.Abs(pointInOtherSpace.x) > 0.5f || Mathf.Abs(pointInOtherSpace.y) > 0.5f || Mathf.Abs(pointInOtherSpace.z) > 0.5f;
            // The volume's enabled flag doubles as the culling state, so work happens only when
            // the state changes.
            var culled = this.volume.enabled;
            if (culled && outOfBounds)
            {
                // turn off the volume and turn all renderers on
                volume.enabled = false;
                volume.QueueToggleAllRenderers(false);
                volume.ExecuteQueue(false);
            }
            else if (!culled && !outOfBounds)
            {
                // turn on the volume
                volume.enabled = true;
            }
        }
    }
}
