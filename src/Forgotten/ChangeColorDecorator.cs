/*
 * Fades a TextMeshPro text toward a set colour once Decorate is called, optionally after a delay,
 * and fires OnDecorationComplete when the tween ends. The delay and the tween start are run as a
 * coroutine on the InWorldText passed in, so that behaviour hosts the wait.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Forgotten
{
    [System.Serializable]
    public class ChangeColorDecorator:IInWorldTextDecorator
    {
        [field: SerializeField]
        public UnityEvent OnDecorationComplete { get; } = new UnityEvent();

        [SerializeField] private Color color;
        [SerializeField] private float lerpTime;
        [SerializeField] private Ease ease;
        [SerializeField] private bool changeAlpha;
        [SerializeField] private float delay;

        public void Decorate(TMP_Text txt, InWorldText handler)
        {
            handler.StartCoroutine(Decorate());
            IEnumerator Decorate()
            {
                
                // A zero delay skips the wait, so the tween starts in the same frame as Decorate.
                if (delay != 0)
                    yield return new WaitForSeconds(delay);
                
                DOTween.To(
                        () => txt.color,
                        c =>
                        {
                            var newColor = c;
                            // RGB follows the tween. When changeAlpha is set, alpha jumps to the
                            // target alpha on each step; otherwise the text's current alpha is
                            // kept.
                            newColor.a = changeAlpha? color.a:txt.color.a;
                            txt.color = newColor;
                        },
                        color, lerpTime)
                    .SetEase(ease)
                    .OnComplete(()=>OnDecorationComplete?.Invoke());
            }
        }
    }

}
