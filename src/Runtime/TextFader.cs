/*
 * Fades a TextMeshPro text character by character while leaving marked parts visible. BuildChunks
 * strips the guard characters and records which ranges of the shown text stay. FadeOut then sets
 * that text, and FadeChunks starts a per-character alpha tween from 1 to 0 for every fading range.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

namespace Runtime
{
    public class TextFader
    {
        private readonly TMP_Text textElement;
        private readonly char stayGuard;
        /// <summary>
        /// When false, the stay ranges fade too, so the whole text fades.
        /// </summary>
        private readonly bool fadeChunks;
        private DOTweenTMPAnimator animator;
        private readonly List<Chunk> chunks = new List<Chunk>();

        public TextFader(TMP_Text textElement, char stayGuard = '#', bool fadeChunks = true)
        {
            this.textElement = textElement;
            this.stayGuard = stayGuard;
            this.fadeChunks = fadeChunks;
        }

        public void FadeOut(string text, float duration, Ease ease)
        {
            string displayedText = BuildChunks(text);
            textElement.SetText(displayedText);
            FadeChunks(duration, ease);
        }

        /// <summary>
        /// Example: "a#b#c" shows "abc", with chunk a at 0..1 fading, b at 1..2 staying, and c at
        /// 2..3 fading.
        /// </summary>
        private string BuildChunks(string text)
        {
            chunks.Clear();
            string result = string.Empty;
            string[] parts = text.Split(stayGuard, StringSplitOptions.None);
            // Parts alternate fade, stay, fade, ...: each part between a pair of guards stays.
            bool stay = false;

            foreach (string part in parts)
            {
                // Empty parts add no chunk but still toggle stay, so "##" keeps the pattern.
                if (!string.IsNullOrEmpty(part))
                {
                    // Start and end index the displayed text, with end exclusive, since the guards
                    // are never added to result.
                    int start = result.Length;
                    result += part;
                    int end = result.Length;
                    chunks.Add(new Chunk { startIndex = start, endIndex = end, stay = stay });
                }
                stay = !stay;
            }

            return result;
        }

        private void FadeChunks(float duration, Ease ease)
        {
            // A new animator is made on each call; the field holds the latest one.
            animator = new DOTweenTMPAnimator(textElement);
            foreach (Chunk chunk in chunks)
            {
                if (!chunk.stay || !fadeChunks)
                {
                    for (int i = chunk.startIndex; i < chunk.endIndex; i++)
                    {
                        // From(1f, true, false) makes the character fully opaque at once, then
                        // tweens it to 0.
                        animator.DOFadeChar(i, 0f, duration)
                                .From(1f, true, false)
                                .SetEase(ease);
                    }
                }
            }
        }

        private struct Chunk
        {
            public int startIndex;
            public int endIndex;
            public bool stay;
        }
    }
}
