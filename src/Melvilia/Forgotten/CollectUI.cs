/*
 * A single collectible indicator image that starts transparent with a not-found sprite, fades in
 * and out on request, and switches to a found sprite with a scale pulse.
 */
using DG.Tweening;
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class CollectUI : ChinchilladaBehaviour
    {
        [Header("Tweakables")]
        [SerializeField]
        private float fadeDuration = 0.2f;
        [SerializeField]
        private float scaleValue = 1.1f;
        [SerializeField]
        private float scaleDuration = 0.25f;
        [SerializeField]
        private Ease scaleEase = Ease.Linear;

        [Header("General")]
        [SerializeField]
        private Image collectImage;
        [SerializeField]
        private Sprite notFoundSprite;
        [SerializeField]
        private Sprite foundSprite;

        private float normalScale;

        public float FadeDuration => fadeDuration;

        public void Setup()
        {
            collectImage.sprite = notFoundSprite;
            // Only the x scale is stored, and it is later used as the uniform scale the pulse
            // returns to.
            normalScale = transform.localScale.x;
            // A zero-length fade makes the image transparent at once, and it stays that way until
            // Show fades it in.
            collectImage.DOFade(0, 0);
        }

        public void Show() => collectImage.DOFade(1, fadeDuration);

        public void Hide() => collectImage.DOFade(0, fadeDuration);

        public void Found()
        {
            collectImage.sprite = foundSprite;
            Sequence sequence = DOTween.Sequence();
            // Scales up and then back, each step taking scaleDuration; with the defaults it peaks
            // at 1.1 and takes 0.5 seconds in all.
            sequence.Append(collectImage.gameObject.transform.DOScale(scaleValue, scaleDuration).SetEase(scaleEase));
            sequence.Append(collectImage.gameObject.transform.DOScale(normalScale, scaleDuration).SetEase(scaleEase));
        }
    }
}
