/*
 * Renders the view through a portal into a screen-sized texture that is shown on the portal's
 * material. While the component is enabled, UpdateCamera runs whenever the render pipeline begins
 * rendering a camera. It turns the portal camera on only when a main camera exists, the portal
 * renderer is visible and a linked portal is set. It then mirrors the main camera's pose from this
 * portal to the other one and uses the other portal's plane as the near clip plane. The texture is
 * created in Awake, attached to the material in Start and destroyed in OnDestroy.
 */
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.Rendering;

namespace Portals
{
    public class PortalCamera : ChinchilladaBehaviour
    {
        [SerializeField]
        [FindComponent]
        private Portal portal;

        [SerializeField]
        [FindComponent(SearchStrategy.InChildren)]
        private Camera portalCamera;

        private RenderTexture renderTexture;

        protected override void Awake()
        {
            base.Awake();
            // Size comes from the screen at Awake, with a 24-bit depth buffer.
            renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
        }

        private void Start()
        {
            portal.PortalRenderer.material.mainTexture = renderTexture;
        }

        private void OnDestroy() => Destroy(renderTexture);

        private void OnEnable()
        {
            RenderPipelineManager.beginCameraRendering += UpdateCamera;
        }

        private void OnDisable()
        {
            RenderPipelineManager.beginCameraRendering -= UpdateCamera;
        }

        /// <summary>
        /// Both arguments are ignored, so the same check and placement run for every camera the
        /// pipeline renders, not only the main one.
        /// </summary>
        private void UpdateCamera(ScriptableRenderContext _, Camera __)
        {
            Camera mainCam = Camera.main;
            // Optimizing
            bool isPortalEnabled =
                mainCam &&
                portal.PortalRenderer.isVisible &&
                portal.OtherPortal;

            SetCameraActive(isPortalEnabled);
            if (isPortalEnabled)
            {
                RenderCamera(mainCam);
            }
        }

        private void RenderCamera(Camera mainCam)
        {
            Transform portalTransform = portal.transform;
            Transform otherPortalTransform = portal.OtherPortal.transform;
            Transform mainCamTransform = mainCam.transform;
            Transform cameraTransform = portalCamera.transform;

            Vector3 relativePosition = portalTransform.InverseTransformPoint(mainCamTransform.position);
            // The half turn about Y moves the offset to the far side of the other portal: local
            // (1, 0, -2) becomes (-1, 0, 2).
            relativePosition = Quaternion.Euler(0f, 180f, 0f) * relativePosition;
            cameraTransform.position = otherPortalTransform.TransformPoint(relativePosition);
            
            Quaternion relativeRotation = Quaternion.Inverse(portalTransform.rotation) * mainCamTransform.rotation;
            relativeRotation = Quaternion.Euler(0f, 180f, 0f) * relativeRotation;
            cameraTransform.rotation = otherPortalTransform.rotation * relativeRotation;
            
            // Plane facing against the other portal's forward through its centre, so the geometry
            // behind that portal is clipped away.
            Plane plane = new Plane(-otherPortalTransform.forward, otherPortalTransform.position);
            Matrix4x4 inverse = Matrix4x4.Inverse(portalCamera.worldToCameraMatrix);
            Vector4 clippingPlane = new Vector4(plane.normal.x, plane.normal.y, plane.normal.z, plane.distance);
            // Planes go into camera space through the transpose of the inverse matrix, hence the
            // inverse computed above.
            Vector4 nearClip = Matrix4x4.Transpose(inverse) * clippingPlane;
            // Built from the main camera's projection, so the portal view keeps its field of view
            // and aspect.
            Matrix4x4 projection = mainCam.CalculateObliqueMatrix(nearClip);
            portalCamera.projectionMatrix = projection;
            portalCamera.targetTexture = renderTexture;
        }

        private void SetCameraActive(bool active)
        {
            portalCamera.enabled = active;
        }
    }
}
