/*
 * Each frame writes the whole minutes since the scene loaded into a localized format string. The
 * float is cast to int before the integer division, so 125.7 seconds shows 2.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

namespace Forgotten {
    public class LastSaved : MonoBehaviour {
        
        [SerializeField]
        private TMP_Text lastSavedText;

        [SerializeField]
        private LocalizedString localizedLastSaved;

        private string text;
        
        private void Update() {
            var minutes = (int)Time.timeSinceLevelLoad / 60;

            lastSavedText.text = string.Format(localizedLastSaved.GetLocalizedString(), minutes);

        }
    }
}
