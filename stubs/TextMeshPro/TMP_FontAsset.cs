// Stand-in for TextMeshPro's font assets: the fallback table, the font-changed event and the glyph cache (no glyphs are rendered).
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        [SerializeField]
        private List<TMP_FontAsset> m_FallbackFontAssetTable = new List<TMP_FontAsset>();

        public List<TMP_FontAsset> fallbackFontAssetTable { get => m_FallbackFontAssetTable; set => m_FallbackFontAssetTable = value; }
    }

    public static class TMPro_EventManager
    {
        public static void ON_FONT_PROPERTY_CHANGED(bool isChanged, Object font) { }
    }

    public static class TMP_ResourceManager
    {
        public static void ClearFontAssetGlyphCache() { }
    }
}
