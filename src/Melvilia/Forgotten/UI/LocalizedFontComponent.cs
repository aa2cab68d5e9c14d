/*
 * Puts the localized TextMeshPro font that the base localized-asset behaviour supplies onto one
 * text element, so its font follows the selected locale.
 */
using Chinchillada.Foundation;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.Localization;



namespace Melvilia.Forgotten.UI
{
    public class LocalizedFontComponent : LocalizedAssetBehaviour<TMP_FontAsset, LocalizedTmpFont>
    {
        [SerializeField, FindComponent]
        private TMP_Text textElement;

        private TMP_FontAsset baseFont;
        

        /// <summary>
        /// Needs textElement assigned, by serialization or FindComponents, before the first
        /// localized font arrives.
        /// </summary>
        protected override void UpdateAsset(TMP_FontAsset localizedAsset) => textElement.font = localizedAsset;


        /// <summary>
        /// Fills fields marked with component-finder attributes on this object.
        /// </summary>
        public virtual void FindComponents() => ComponentFinderAttribute.ApplyAttribute<ComponentFinderAttribute>(this);
    }
}
