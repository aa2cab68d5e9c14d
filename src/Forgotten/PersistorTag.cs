/*
 * Lets a ScriptableObject tag hold a single ObjectPersistor. When a second persistor registers
 * while one is held, the duplicate strategy decides which one survives. The replacement strategy
 * decides whether the loser's GameObject is deactivated, destroyed at frame end or destroyed at
 * once.
 */
using System;
using UnityEngine;

namespace Forgotten
{
    public class PersistorTag : ScriptableObject
    {
        public ObjectPersistor Target { get; private set; }
        
        /// <returns> True when the registration was accepted. </returns>
        public bool TryRegister(ObjectPersistor persistor, 
            DuplicateStrategy duplicateStrategy, ReplacementStrategy replacementStrategy)
        {
            // An empty tag accepts the persistor with no strategy applied.
            if (Target != null)
            {
                switch (duplicateStrategy)
                {
                    // The newcomer's GameObject is removed and the held persistor stays
                    // registered.
                    case DuplicateStrategy.KeepOld:
                        replacementStrategy.Execute(persistor.Target.gameObject);
                        return false;
                    // The held persistor's GameObject is removed, then execution falls through to
                    // store the newcomer.
                    case DuplicateStrategy.ReplaceOld:
                        replacementStrategy.Execute(Target.Target.gameObject);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(duplicateStrategy), duplicateStrategy, null);
                }
            }

            Target = persistor;
            return true;
        }
    }

    /// <summary>
    /// DestroyOld uses Object.Destroy, which removes the object after the current frame, while
    /// DestroyOldImmediate removes it at once; an unknown strategy value throws.
    /// </summary>
    public static class ReplacementStrategyExtensions
    {
        public static void Execute(this ReplacementStrategy strategy, GameObject target)
        {
            switch (strategy)
            {
                case ReplacementStrategy.DisableOld:
                    target.SetActive(false);
                    break;
                case ReplacementStrategy.DestroyOld:
                    UnityEngine.Object.Destroy(target);
                    break;
                case ReplacementStrategy.DestroyOldImmediate:
                    UnityEngine.Object.DestroyImmediate(target);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(strategy), strategy, null);
            }
        }
    }
}
