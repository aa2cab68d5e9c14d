// Stand-in for Febucci Text Animator 1.x: TextAnimator (text with typewriter actions) and TextAnimatorPlayer, a typewriter revealing a TMP_Text's characters over time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Febucci.UI
{
    /// <summary>Holds back the characters of the TMP_Text on its GameObject while enabled; the text shows whole when it is disabled.</summary>
    public class TextAnimator : MonoBehaviour
    {
        private const int AllVisible = 99999;
        /// <summary>
        /// Only these three action tags are taken out, and effect tags stay in the text; Text
        /// Animator removes every tag it knows and animates its effects.
        /// </summary>
        private static readonly Regex ActionTag = new Regex(@"<(waitfor|waitinput|speed)(?:=([^<>]*))?>");

        private TMP_Text tmpText;
        private int visibleCharacters = AllVisible;
        private bool appearancesEnabled = true;
        private bool behaviorsEnabled = true;

        /// <summary>Typewriter actions by the character index they come before.</summary>
        internal readonly List<(int at, string id, string argument)> Actions = new List<(int, string, string)>();

        internal TMP_Text Text => tmpText ? tmpText : tmpText = GetComponent<TMP_Text>();

        internal int VisibleCharacters
        {
            get => visibleCharacters;
            set
            {
                visibleCharacters = value;
                if (isActiveAndEnabled && Text) Text.maxVisibleCharacters = value;
            }
        }

        /// <summary>Sets the text without its action tags, all shown or all hidden.</summary>
        public void SetText(string text, bool hideText)
        {
            text ??= "";
            Actions.Clear();
            var shown = new StringBuilder();
            var from = 0;
            foreach (Match action in ActionTag.Matches(text))
            {
                shown.Append(text, from, action.Index - from);
                Actions.Add((TMP_Text.CountCharacters(shown.ToString()), action.Groups[1].Value, action.Groups[2].Value));
                from = action.Index + action.Length;
            }
            shown.Append(text, from, text.Length - from);
            Text.text = shown.ToString();
            VisibleCharacters = hideText ? 0 : AllVisible;
        }

        /// <summary>
        /// These flags are stored but nothing reads them, as no effects animate here; in Text
        /// Animator they switch this object's appearance and behavior effects on or off.
        /// </summary>
        public void EnableAppearancesLocally(bool value) => appearancesEnabled = value;

        public void EnableBehaviorsLocally(bool value) => behaviorsEnabled = value;

        private void OnEnable()
        {
            if (Text) Text.maxVisibleCharacters = visibleCharacters;
        }

        private void OnDisable()
        {
            if (Text) Text.maxVisibleCharacters = AllVisible;
        }
    }

    /// <summary>The typewriter: shows the text's characters one by one, pausing longer after punctuation.</summary>
    [RequireComponent(typeof(TextAnimator))]
    public class TextAnimatorPlayer : MonoBehaviour
    {
        public UnityEvent onTypewriterStart = new UnityEvent();
        public UnityEvent onTextShowed = new UnityEvent();
        public bool useTypeWriter = true;

        [SerializeField]
        private float waitForNormalChars = 0.03f;
        [SerializeField]
        private float waitMiddle = 0.2f;
        [SerializeField]
        private float waitLong = 0.6f;

        private TextAnimator animator;
        private Coroutine typing;
        private bool typingPending;
        private int nextAction;

        public TextAnimator textAnimator => animator ? animator : animator = GetComponent<TextAnimator>();

        /// <summary>Sets the text; with the typewriter on it starts hidden and is revealed over the next frames, else onTextShowed fires at once.</summary>
        public void ShowText(string text)
        {
            StopTyping();
            var typewrite = useTypeWriter && !string.IsNullOrEmpty(text);
            textAnimator.SetText(text, typewrite);
            nextAction = 0;
            typingPending = typewrite;
            if (!typewrite)
            {
                if (!string.IsNullOrEmpty(text)) onTextShowed.Invoke();
                return;
            }
            if (isActiveAndEnabled) typing = StartCoroutine(Typewrite());
        }

        protected virtual void OnEnable()
        {
            if (typingPending && typing == null) typing = StartCoroutine(Typewrite());
        }

        protected virtual void OnDisable() => StopTyping();

        /// <summary>Runs at a &lt;waitinput&gt; action; this base does not wait: the game's player overrides it.</summary>
        protected virtual IEnumerator WaitInput()
        {
            yield break;
        }

        private void StopTyping()
        {
            if (typing != null) StopCoroutine(typing);
            typing = null;
        }

        private float WaitTimeOf(char character)
        {
            switch (character)
            {
                case '.': case '!': case '?': return waitLong;
                case ',': case ';': case ':': return waitMiddle;
                default: return waitForNormalChars;
            }
        }

        private IEnumerator Typewrite()
        {
            onTypewriterStart.Invoke();
            var info = textAnimator.Text.textInfo;
            var actions = textAnimator.Actions;
            var speed = 1f;
            var owed = 0f;
            for (var i = Math.Min(textAnimator.VisibleCharacters, info.characterCount); ; i++)
            {
                while (nextAction < actions.Count && actions[nextAction].at <= i)
                {
                    var (_, id, argument) = actions[nextAction++];
                    float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var value);
                    if (id == "waitfor") yield return new WaitForSeconds(value);
                    else if (id == "waitinput") yield return WaitInput();
                    else if (value > 0f) speed = value;
                }
                if (i >= info.characterCount) break;
                textAnimator.VisibleCharacters = i + 1;
                owed += WaitTimeOf(info.characterInfo[i].character) / speed;
                while (owed > 0f)
                {
                    yield return null;
                    owed -= Time.deltaTime;
                }
            }
            typing = null;
            typingPending = false;
            onTextShowed.Invoke();
        }
    }
}
