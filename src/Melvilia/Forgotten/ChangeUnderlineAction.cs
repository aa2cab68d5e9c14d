/*
 * Sets the target text's style to underline only when executed, replacing any other styles, and
 * restores the configured normal style on undo.
 */
using EventSystem.Actions;
using TMPro;
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class ChangeUnderlineAction : ComponentAction
    {
        [SerializeField]
        private TMP_Text target;
        [SerializeField]
        private FontStyles normalFontStyle;

        public override void Execute() => Act();

        public override void Undo() => Reset();

        public void Act() => target.fontStyle = FontStyles.Underline;

        public void Reset() => target.fontStyle = normalFontStyle;
    }
}
