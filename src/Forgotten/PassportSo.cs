/*
 * Asset pairing a passport page's material with its localized overlay text, exposed through
 * read-only properties so that other code cannot replace them.
 */
using UnityEngine;
using UnityEngine.Localization;

namespace Forgotten
{
    [CreateAssetMenu(fileName = "PassportPage", menuName = "Scrobs/Passport")]
    public class PassportSo : ScriptableObject
    {
        [SerializeField]
        private Material pageMaterial;
        [SerializeField]
        private LocalizedString textOverlayTextLocalized;
        
        public Material PageMaterial => pageMaterial;
        public LocalizedString TextOverlayTextLocalized => textOverlayTextLocalized;
    }
}
