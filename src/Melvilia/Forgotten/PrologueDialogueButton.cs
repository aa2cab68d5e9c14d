/*
 * Wraps one choice button: it exposes the Button for listeners and selection, sets the button's
 * label, and starts its fade-in through a delayed action component.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class PrologueDialogueButton : MonoBehaviour
    {
        [SerializeField] private Button button;
        [SerializeField] private TMP_Text buttonText;
        [SerializeField] private global::EventSystem.Actions.ActionDelay fadeInAction;

        public Button GetButton => button;
        
        public void SetText(string text)
        {
            buttonText.text = text;
        }

        public void FadeIn()
        {
            fadeInAction.Execute();
        }
    }
}
