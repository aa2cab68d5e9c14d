using DG.Tweening;
using UnityEngine;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// A group of input prompts that fades in and out as one; a new fade replaces a running one.
    /// </summary>
    public class InputPrompts : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private float fadeDuration = 0.25f;

        public void FadeInInputPrompts() => Fade(1);

        public void FadeOutInputPrompts() => Fade(0);

        private void Fade(float alpha)
        {
            canvasGroup.DOKill();
            canvasGroup.DOFade(alpha, fadeDuration);
        }
    }
}
