/*
 * Holds a list of shared boolean flags plus a filter that picks out the flags belonging to the
 * active scene.
 */
using System.Collections.Generic;
using Chinchillada.Foundation;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Forgotten
{
    public class FlagBank : ChinchilladaBehaviour
    {
        [SerializeField]
        public List<SharedBool> Flags;
        
        [SerializeField]
        private string newFlagName = null;
        [SerializeField]
        private bool initialValue = default;
        
        [UsedImplicitly]
        bool FlagFilter(SharedBool v) => v.name.StartsWith(SceneManager.GetActiveScene().name + "_");
    }
}
