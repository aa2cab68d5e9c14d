/*
 * Per-type static slot for one shared instance, plus a behaviour base class that clears the slot
 * when its registered instance is destroyed and that destroys duplicates.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten
{
    public class Singleton<T>
    {
        public static T Instance { get; set; }
    }
    
    public abstract class SingletonBehaviour<T> : ChinchilladaBehaviour
    {
        protected abstract T GetInstance();
        
        protected virtual void OnDestroy()
        {
            var instance = GetInstance();
            
            // Clears the slot only when it still holds this object, so destroying a duplicate
            // leaves the live instance registered.
            if (object.Equals(Singleton<T>.Instance, instance))
            {
                Singleton<T>.Instance = default;
            }
        }

        protected virtual void OnDuplicateInstance(T instance)
        {
            Debug.Log($"Duplicate instance awoken of singleton type ({typeof(T)}): " +
                      $"{instance}. Destroying.");
            
            Destroy(gameObject);
        }
    }
}
