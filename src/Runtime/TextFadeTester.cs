/*
 * Inspector tool: its Fade Out context menu entry fades the configured text with '#' as the stay
 * guard, using a new TextFader each time.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Runtime
{
    public class TextFadeTester : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text textElement;

        [SerializeField]
        private string text;

        [SerializeField]
        private float duration = 3f;

        [SerializeField]
        private Ease ease = Ease.InOutSine;

        [ContextMenu("Fade Out")]
        public void FadeText()
        {
            var fader = new TextFader(textElement, '#', true);
            fader.FadeOut(text, duration, ease);
        }
    }
}
