/*
 * Holds a list of TextMeshPro fonts and, for each locale, a set of fallback fonts to prefer. For a
 * given locale, it reorders each listed font's fallback table so the preferred fonts come first.
 * It then tells TextMeshPro the fonts changed and clears the glyph cache, so text is resolved
 * again with the new order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;



namespace Melvilia.Forgotten
{
    public class FontPrioritySettings : SerializedScriptableObject
    {
        [SerializeField]
        private List<TMP_FontAsset> targetFonts;

        [OdinSerialize]
        private Dictionary<Locale, HashSet<TMP_FontAsset>> priorityFontsByLocale;


        public void UpdateFallbackPriorities(Locale locale)
        {
            // A locale with no entry leaves every table as it was last sorted.
            if (priorityFontsByLocale.TryGetValue(locale, out HashSet<TMP_FontAsset> priorityFonts))
                SortPrioritiesToFront(priorityFonts);
        }


        private void SortPrioritiesToFront(ISet<TMP_FontAsset> priorityFonts)
        {
            foreach (var targetFont in targetFonts)
            {
                // Preferred fonts compare as smaller and move ahead, so with fallbacks [A, P, B]
                // and P preferred, P ends up first. All other pairs compare equal. List.Sort is
                // not stable, so order within each group may shift.
                targetFont.fallbackFontAssetTable.Sort((a, b) =>
                {
                    bool aPriority = priorityFonts.Contains(a);
                    bool bPriority = priorityFonts.Contains(b);

                    if (aPriority == bPriority) return 0;
                    return !aPriority ? 1 : -1;
                });
                
                TMPro_EventManager.ON_FONT_PROPERTY_CHANGED(true, targetFont);
            }
            
            TMP_ResourceManager.ClearFontAssetGlyphCache();
        }
    }
}
