namespace Chinchillada.Foundation
{
    /// <summary>Adds and removes layers in a layer mask.</summary>
    public static class LayerHelper
    {
        public static int AddLayer(int mask, int layer) => mask | (1 << layer);

        public static int RemoveLayer(int mask, int layer) => mask & ~(1 << layer);
    }
}
