/*
 * Creates instances of a serialized prefab under a serialized parent Transform. Values come either
 * from serialized fields or from the constructor.
 */
namespace Forgotten.UI
{
    using System;
    using UnityEngine;
    using Object = UnityEngine.Object;

    [Serializable]
    public class PrefabSpawner<T> where T: Object
    {
        [SerializeField] private T prefab;
        [SerializeField] private Transform parent;

        public PrefabSpawner() { }

        public PrefabSpawner(T prefab, Transform parent)
        {
            this.prefab = prefab;
            this.parent = parent;
        }
        
        /// <summary>
        /// Each call makes a new copy. A null parent leaves the copy at the scene root.
        /// </summary>
        public T Spawn() => Object.Instantiate(prefab, parent);
    }
}
