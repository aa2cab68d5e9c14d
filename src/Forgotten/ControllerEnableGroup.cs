/*
 * Activates every object in gameObjects when the shared controller type is one of the listed types
 * and deactivates them otherwise; an empty type list deactivates them all. The check reruns on
 * each change of that value.
 */
using System;
using System.Linq;
using Chinchillada.Foundation;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
    public class ControllerEnableGroup : ChinchilladaBehaviour
    {
        [SerializeField]
        private Rewired.ControllerType[] types;
        [SerializeField]
        private GameObject[] gameObjects;
        
        [OdinSerialize]
        private IListenable<Rewired.ControllerType> controllerType;

        private void OnEnable()
        {
            controllerType.ValueChanged += UpdateGroup;
        }

        private void OnDisable()
        {
            controllerType.ValueChanged -= UpdateGroup;
        }

        private void Start()
        {
            // Applies the current value once, since OnEnable only subscribes and does not apply
            // it.
            UpdateGroup(controllerType.Value);
        }

        private void UpdateGroup(Rewired.ControllerType type)
        {
            var enable = types.Contains(type);

            foreach (var go in gameObjects)
            {
                go.SetActive(enable);
            }
        }
    }
}
