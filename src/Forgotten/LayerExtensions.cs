using UnityEngine;

namespace Forgotten
{
    public static class LayerExtensions
    {
        /// <summary>Puts the GameObject and all its descendants on the layer.</summary>
        public static void SetLayerRecursively(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform) child.gameObject.SetLayerRecursively(layer);
        }

        /// <summary>The index of the lowest layer in the mask; -1 for an empty mask.</summary>
        public static int ToLayerIndex(this LayerMask mask)
        {
            var value = mask.value;
            for (var layer = 0; layer < 32; layer++)
            {
                if ((value & (1 << layer)) != 0) return layer;
            }

            return -1;
        }

        /// <summary>Whether the GameObject's layer is in the mask.</summary>
        public static bool Contains(this LayerMask mask, GameObject gameObject) => (mask.value & (1 << gameObject.layer)) != 0;
    }
}
