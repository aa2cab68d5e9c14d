using DG.Tweening;
using UnityEngine;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// Keeps DOTween in sync with current scene. 
    /// </summary>
    public class DOTweenSceneHandler : MonoBehaviour
    {
        /// <summary>
        /// Initialises DOTween when enabled and kills every tween when disabled.
        /// </summary>
        private void OnEnable() => DOTween.Init();

        private void OnDisable() => DOTween.KillAll();
    }
}
