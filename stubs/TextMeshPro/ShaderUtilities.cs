// Stand-in for TextMeshPro's ShaderUtilities: the shader property ids the game reads.
using UnityEngine;

namespace TMPro
{
    public static class ShaderUtilities
    {
        public static readonly int ID_FaceDilate = Shader.PropertyToID("_FaceDilate");
    }
}
