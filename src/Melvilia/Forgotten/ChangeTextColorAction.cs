/*
 * Tweens a TextMeshPro text to a set colour when executed and back to the colour captured in Setup
 * when undone, so Setup has to run before Undo.
 */
using DG.Tweening;
using EventSystem.Actions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class ChangeTextColorAction : ComponentAction
    {
        [SerializeField]
        private Color color;
        private Color previousColor;
        [SerializeField]
        private TweenParams changeColorParams;
        [SerializeField]
        private TMP_Text text;

        public override void Setup() => previousColor = text.color;

        public override void Execute() => ChangeColor();

        public override void Undo() => ResetColor();

        public void ChangeColor()
        {
            // Kills any running tween on the text without completing it, so a colour change and a
            // reset do not overlap.
            text.DOKill(false);
            text.DOColor(color, changeColorParams.duration).ApplyParams(changeColorParams);
        }

        public void ResetColor()
        {
            text.DOKill(false);
            text.DOColor(previousColor, changeColorParams.duration).ApplyParams(changeColorParams);
        }
    }
}
