using TMPro;
using UnityEngine;

namespace Chinchillada.Foundation.UI
{
    /// <summary>A button with a text element that options write on.</summary>
    public class ButtonController : ChinchilladaBehaviour
    {
        [SerializeField, FindComponent(SearchStrategy.InChildren)]
        private TMP_Text textElement;

        public TMP_Text TextElement => textElement;
    }
}
