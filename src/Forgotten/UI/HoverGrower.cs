/*
 * Scales a transform up when the pointer enters and back to its starting scale when it leaves,
 * using DOTween. Every new tween replaces the previous one, so the scale animates from wherever it
 * currently is.
 */
using Chinchillada.Foundation;
using Chinchillada.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Forgotten.UI
{
    public class HoverGrower : ChinchilladaBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        #region Fields

        [SerializeField]
        private TweenSettings settings;
            
        [SerializeField]
        [FindComponent]
        private Transform target;

        [SerializeField]
        private Vector3 hoverScale = new Vector3(1.2f, 1.2f, 1.2f);

        [SerializeField] 
        private float duration = 0.2f;
        
        Vector3 normalScale;
        Tweener tweener;

        #endregion

        protected override void Awake()
        {
            base.Awake();

            // The resting scale is captured once, so later outside changes to the scale are not
            // what pointer exit returns to.
            normalScale = target.localScale;
        }
        #region Methods

        public void OnPointerEnter(PointerEventData eventData)
        {
            Tween(hoverScale);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Tween(normalScale);
        }

        void Tween(Vector3 targetScale)
        {
            // The previous tween is stopped without jumping to its end value, which avoids a
            // visible snap before the new tween starts.
            tweener?.Kill(complete: false);
            tweener = target
                .DOScale(targetScale, duration)
                .ApplySettings(settings);
        }
        #endregion
    }
}
