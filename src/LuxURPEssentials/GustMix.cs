/*
 * Defines serializable settings enums. The render-texture size values equal their pixel sizes, and
 * the injection-point values are cast from URP's RenderPassEvent.
 */
using System;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

namespace LuxURPEssentials
{
    [Serializable] public enum GustMixLayer { Layer_0, Layer_1, Layer_2 }
    [Serializable] public enum RTSize { _128 = 128, _256 = 256, _384 = 384, _512 = 512, _1024 = 1024 }
    [Serializable] public enum RTFormat { ARGB32, ARGBHalf }
    [Serializable] public enum ToneMappingModes { Custom, ACES }
    /// <summary>
    /// Each entry holds the matching RenderPassEvent value, so it can be cast straight back to a
    /// pass event.
    /// </summary>
    [Serializable] public enum InjectionPoints { _AfterRenderingOpaques = (int)RenderPassEvent.AfterRenderingOpaques, _BeforeRenderingTransparents = (int)RenderPassEvent.BeforeRenderingTransparents, _AfterRenderingTransparents = (int)RenderPassEvent.AfterRenderingTransparents}
}
