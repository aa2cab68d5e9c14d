using System.Collections.Generic;
using Forgotten;
using TMPro;
using UnityEngine;
using static Forgotten.InWorldText.TextDecorationCondition;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Phase 1's things behind the start: a note 9 m back whose writing shows close up.</summary>
        public static void Phase1Objects()
        {
            var note = Item<Interactable>("Note", new Vector3(0f, 1.7f, -9f), "Read the note", null);
            var text = Anchor("Note Text", note.transform, new Vector3(0f, 0.2f, 0f)).gameObject.AddComponent<TextMeshPro>();
            text.text = "Back at six. M.";
            text.alpha = 0f;
            InWorldText.TextDecoration Fade(InWorldText.TextDecorationCondition when, bool show) => new InWorldText.TextDecoration
                { condition = when, decorator = With(new ToggleDecorator(), ("makeVisible", show), ("fadeDuration", 0.5f)) };
            With(note.gameObject.AddComponent<InWorldText>(), ("display", text), ("borderDistance", 4f), ("borderWidth", 0.5f),
                ("lookAtAngle", 20f), ("lookAwayAngle", 40f)).Decorations = new List<InWorldText.TextDecoration> { Fade(OnNear | OnLookedAt, true), Fade(OnFar, false) };
        }
    }
}
