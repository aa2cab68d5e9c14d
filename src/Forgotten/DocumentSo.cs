/*
 * Asset holding one document's localized text, which DocumentDisplay shows as the text overlay.
 */
using UnityEngine;
using UnityEngine.Localization;

namespace Forgotten
{
    [CreateAssetMenu(fileName = "Document", menuName = "Scrobs/Document")]
    public class DocumentSo : ScriptableObject
    {
        [Tooltip("Text to use in the text overlay and journal text page")]
        public LocalizedString textOverlayTextLocalized;
    }
}
