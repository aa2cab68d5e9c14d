// Stand-in for TextMeshPro's text components: text, colour, size, style, visible characters and pages split on <page>.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16,
        SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public int pageNumber;
        public Color32 color;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int pageCount;
        public TMP_CharacterInfo[] characterInfo = Array.Empty<TMP_CharacterInfo>();
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        /// <summary>
        /// Any tag-shaped text, known or not, is dropped from layout here; TextMeshPro prints an
        /// unrecognised tag as plain characters.
        /// </summary>
        private static readonly Regex Tag = new Regex(@"<(/?[A-Za-z][^<>]*|#[0-9A-Fa-f]{3,8})>");

        [SerializeField]
        protected string m_text = "";
        [SerializeField]
        protected TMP_FontAsset m_fontAsset;
        [SerializeField]
        protected float m_fontSize = 36f;
        [SerializeField]
        protected FontStyles m_fontStyle;
        [SerializeField]
        protected int m_maxVisibleCharacters = 99999;
        [SerializeField]
        protected int m_pageToDisplay = 1;

        private TMP_TextInfo info;
        private Material fontMaterialInstance;

        public virtual string text
        {
            get => m_text;
            set
            {
                m_text = value ?? "";
                info = null;
            }
        }

        public override Color color
        {
            get => base.color;
            set
            {
                base.color = value;
                info = null;
            }
        }

        public float alpha
        {
            get => color.a;
            set => color = new Color(color.r, color.g, color.b, value);
        }

        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        /// <summary>This text's own material, made on first use.</summary>
        public Material fontMaterial { get => fontMaterialInstance ??= new Material((Shader)null); set => fontMaterialInstance = value; }
        /// <summary>
        /// The style is only stored and changes no characters here, while TextMeshPro applies it,
        /// for example upper-casing the rendered glyphs.
        /// </summary>
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }
        public int pageToDisplay { get => m_pageToDisplay; set => m_pageToDisplay = value; }

        /// <summary>Characters after rich-text tags are removed, with the page each falls on; rebuilt when the text changes.</summary>
        public TMP_TextInfo textInfo => info ??= Layout();

        public void SetText(string sourceText) => text = sourceText;

        /// <summary>How many characters a rich text lays out (tags left out).</summary>
        internal static int CountCharacters(string richText) => Tag.Replace(richText, "").Length;

        /// <summary>
        /// Pages break only at &lt;page&gt; tags, not on Page overflow as in TextMeshPro, and every
        /// character takes the component colour, so &lt;color&gt; and &lt;alpha&gt; tags are
        /// ignored.
        /// </summary>
        private TMP_TextInfo Layout()
        {
            var chars = new List<TMP_CharacterInfo>();
            var page = 0;
            var from = 0;
            void Add(int end)
            {
                for (var i = from; i < end; i++)
                    chars.Add(new TMP_CharacterInfo { character = m_text[i], index = i, pageNumber = page, color = color });
            }
            foreach (Match tag in Tag.Matches(m_text))
            {
                Add(tag.Index);
                if (string.Equals(tag.Groups[1].Value, "page", StringComparison.OrdinalIgnoreCase) && chars.Count > 0) page++;
                from = tag.Index + tag.Length;
            }
            Add(m_text.Length);
            return new TMP_TextInfo
            {
                characterCount = chars.Count,
                pageCount = chars.Count == 0 ? 0 : chars[chars.Count - 1].pageNumber + 1,
                characterInfo = chars.ToArray()
            };
        }

        /// <summary>What a player sees: characters on the displayed page (none past the last), within maxVisibleCharacters, not faded out.</summary>
        internal string Shown()
        {
            if (!isActiveAndEnabled) return "";
            var textInfo = this.textInfo;
            var page = Math.Max(m_pageToDisplay, 1) - 1;
            var shown = new System.Text.StringBuilder();
            for (var i = 0; i < textInfo.characterCount && i < m_maxVisibleCharacters; i++)
            {
                var c = textInfo.characterInfo[i];
                if (c.pageNumber == page && c.color.a > 0) shown.Append(c.character);
            }
            return shown.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
