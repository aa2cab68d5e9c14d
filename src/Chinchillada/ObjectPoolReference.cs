using System.Collections.Generic;
using Forgotten;
using UnityEngine;

namespace Chinchillada
{
    /// <summary>
    /// A pool of copies of one prefab, kept in an asset: returned objects are deactivated and
    /// handed out again before new copies are made.
    /// </summary>
    public class ObjectPoolReference : ScriptableObject, IGameObjectPool
    {
        [SerializeField]
        private GameObject prefab;

        private readonly Stack<GameObject> available = new Stack<GameObject>();

        public T Instantiate<T>()
        {
            GameObject instance = null;
            while (instance == null && available.Count > 0) instance = available.Pop();

            if (instance == null) instance = Object.Instantiate(prefab);
            instance.SetActive(true);
            return instance.GetComponent<T>();
        }

        public void Return(GameObject instance)
        {
            instance.SetActive(false);
            available.Push(instance);
        }
    }
}
