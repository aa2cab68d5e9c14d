// Host-only members for the physics stand-in: the project's layer names, as the tag manager holds them.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Names a layer (0-31) for LayerMask.NameToLayer, LayerToName and GetMask. Unity's built-ins are there
        /// from the start (0 Default, 1 TransparentFX, 2 Ignore Raycast, 4 Water, 5 UI); Reset goes back to them.</summary>
        public static void SetLayerName(int layer, string name) => LayerMask.Names[layer] = name;
    }
}
