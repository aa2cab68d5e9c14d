/*
 * Fades renderer materials under a target that have the color property, using DOTween alpha
 * tweens. Fading in first sets every material, including those on inactive children, to zero alpha
 * and activates the target, then tweens alpha to 1. Fading out tweens alpha to 0 in a coroutine
 * and deactivates the target once the duration has passed. Undo runs the opposite direction.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using EventSystem.Actions;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class FadeAction : ComponentAction
    {
        [SerializeField]
        private GameObject target;

        [SerializeField]
        private float fadeDuration = 1f;

        [SerializeField]
        private bool fadeIn;

        private string colorPropertyName = "_Color";

        public override void Execute()
        {
            if (fadeIn)
            {
                SetupFadeInObjects();
                FadeIn();
            }
            else
            {
                FadeOut();
            }
        }

        public override void Undo()
        {
            if (fadeIn)
            {
                FadeOut();
            }
            else
            {
                SetupFadeInObjects();
                FadeIn();
            }
        }
        
        private void FadeIn()
        {
            var renderers = target.GetComponentsInChildren<Renderer>().ToList();

            foreach (var r in renderers)
            {
                // Renderer.materials returns per-renderer instances, so these tweens change only
                // this object's copies and not shared material assets.
                var materials = r.materials;
                foreach (var material in materials)
                {
                    if (!material.HasProperty(colorPropertyName)) continue;
                    material.DOFade(1.0f, colorPropertyName, fadeDuration);
                }
            }
        }

        private void FadeOut()
        {
            // Deactivation waits in the coroutine, so the target stays active for fadeDuration
            // seconds after the tweens start.
            StartCoroutine(DoFadeOut());
        }

        private IEnumerator DoFadeOut()
        {
            var renderers = target.GetComponentsInChildren<Renderer>().ToList();

            foreach (var r in renderers)
            {
                var materials = r.materials;
                foreach (var material in materials)
                {
                    if (!material.HasProperty(colorPropertyName)) continue;
                    material.DOFade(0, colorPropertyName, fadeDuration);
                }
            }

            yield return new WaitForSeconds(fadeDuration);
            
            target.SetActive(false);
        }

        private void SetupFadeInObjects()
        {
            // Passing true includes inactive renderers, so objects that are still hidden are also
            // reset to zero alpha before the target is activated.
            var renderers = target.GetComponentsInChildren<Renderer>(true).ToList();

            foreach (var r in renderers)
            {
                var materials = r.materials;
                foreach (var material in materials)
                {
                    if (!material.HasProperty(colorPropertyName)) continue;
                    var c = material.GetColor(colorPropertyName);
                    c.a = 0f;
                    material.SetColor(colorPropertyName, c);
                }
            }
            
            target.SetActive(true);
        }
    }
}
