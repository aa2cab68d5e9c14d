// Stand-in for Odin's utilities (Sirenix.Utilities): SafeIsUnityNull.
namespace Sirenix.Utilities
{
    public static class UnityExtensions
    {
        public static bool SafeIsUnityNull(this object obj) => obj is null || obj is UnityEngine.Object o && o == null;
    }
}
