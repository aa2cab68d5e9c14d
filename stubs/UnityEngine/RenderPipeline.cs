// Stand-in for UnityEngine.Rendering and its Universal pipeline: volumes, shadow modes, the camera render callback and pass events.
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }

    public struct ScriptableRenderContext { }

    public static class RenderPipelineManager
    {
        static RenderPipelineManager() => Engine.Resetting += () => beginCameraRendering = null;

        public static event Action<ScriptableRenderContext, Camera> beginCameraRendering;

        /// <summary>
        /// The context passed is empty, so nothing can be recorded or drawn through it, unlike
        /// Unity's.
        /// </summary>
        internal static void RaiseBeginCameraRendering(Camera camera) => beginCameraRendering?.Invoke(new ScriptableRenderContext(), camera);
    }

    public class Volume : MonoBehaviour
    {
        public float weight = 1f;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public enum RenderPassEvent
    {
        AfterRenderingOpaques = 300,
        BeforeRenderingTransparents = 450,
        AfterRenderingTransparents = 500
    }
}
