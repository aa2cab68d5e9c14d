// Stand-in for UnityEngine.Camera: plain settings, real view and projection math, and a render pass per frame that raises beginCameraRendering.
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float? aspect_;
        private Matrix4x4? customProjection;

        static Camera() => Engine.FrameBegin += RenderLastFrame;

        public static Camera main => Engine.FindObjects<Camera>(false).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>The camera being rendered; null outside rendering.</summary>
        public static Camera current { get; private set; }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect { get => aspect_ ?? (float)pixelWidth / pixelHeight; set => aspect_ = value; }

        /// <summary>World to camera space, camera looking down -z (OpenGL convention), as Unity gives it.</summary>
        public Matrix4x4 worldToCameraMatrix =>
            Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;

        public Matrix4x4 projectionMatrix
        {
            get => customProjection ?? Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            set => customProjection = value;
        }

        /// <summary>The projection with its near plane replaced by a clip plane given in camera space (oblique near-plane clipping).</summary>
        public Matrix4x4 CalculateObliqueMatrix(Vector4 clipPlane)
        {
            var m = projectionMatrix;
            var q = m.inverse * new Vector4(Mathf.Sign(clipPlane.x), Mathf.Sign(clipPlane.y), 1f, 1f);
            var dot = clipPlane.x * q.x + clipPlane.y * q.y + clipPlane.z * q.z + clipPlane.w * q.w;
            var scale = 2f / dot;
            m.m20 = clipPlane.x * scale - m.m30;
            m.m21 = clipPlane.y * scale - m.m31;
            m.m22 = clipPlane.z * scale - m.m32;
            m.m23 = clipPlane.w * scale - m.m33;
            return m;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var view = worldToCameraMatrix.MultiplyPoint3x4(position);
            var clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
            return new Vector3((clip.x / clip.w + 1f) / 2f, (clip.y / clip.w + 1f) / 2f, -view.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// <summary>z is the distance in front of the camera.</summary>

        /// <summary>A ray from the near plane through the point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            var (near, far) = ViewSegment(position);
            var toWorld = worldToCameraMatrix.inverse;
            var origin = toWorld.MultiplyPoint3x4(near);
            return new Ray(origin, toWorld.MultiplyPoint3x4(far) - origin);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewport(position));

        private Vector3 ScreenToViewport(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);

        /// <summary>The view-space points on the near and far planes under a viewport point.</summary>
        private (Vector3 near, Vector3 far) ViewSegment(Vector3 viewport)
        {
            var inverse = projectionMatrix.inverse;
            var x = viewport.x * 2f - 1f;
            var y = viewport.y * 2f - 1f;
            return (inverse.MultiplyPoint(new Vector3(x, y, -1f)), inverse.MultiplyPoint(new Vector3(x, y, 1f)));
        }

        /// <summary>Whether a world box lies (partly) in this camera's view and on a layer it renders.</summary>
        internal bool Sees(Bounds bounds, int layer) =>
            isActiveAndEnabled && (cullingMask & (1 << layer)) != 0 && GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(this), bounds);

        /// <summary>Rendering happens after the frame's LateUpdate: each enabled camera, by depth, before the next frame begins.</summary>
        private static void RenderLastFrame()
        {
            if (Engine.FrameCount <= 1) return;
            foreach (var camera in Engine.FindObjects<Camera>(false).OrderBy(c => c.depth).ToArray())
            {
                if (!camera || !camera.isActiveAndEnabled) continue;
                current = camera;
                try
                {
                    RenderPipelineManager.RaiseBeginCameraRendering(camera);
                }
                finally
                {
                    current = null;
                }
            }
        }
    }
}
