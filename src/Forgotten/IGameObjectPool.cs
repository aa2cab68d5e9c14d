using UnityEngine;

namespace Forgotten
{
    /// <summary>Hands out pooled GameObjects and takes them back.</summary>
    public interface IGameObjectPool
    {
        T Instantiate<T>();

        void Return(GameObject instance);
    }
}
