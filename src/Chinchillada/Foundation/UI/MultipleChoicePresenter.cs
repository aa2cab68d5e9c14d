/*
 * On each Present, destroys the previous button copies, makes one copy of the prefab per option
 * under the container, and raises SelectedEvent with the option whose copy is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Chinchillada.Foundation.UI
{
    /// <summary>Shows each option on a copy of a button under a container, and reports the option clicked.</summary>
    public class MultipleChoicePresenter : ChinchilladaBehaviour, IMultipleChoicePresenter<IOption>
    {
        [SerializeField]
        private ButtonController buttonPrefab;

        [SerializeField]
        private Transform container;

        private readonly List<ButtonController> buttons = new List<ButtonController>();

        public event Action<IOption> SelectedEvent;

        public void Present(IEnumerable<IOption> options)
        {
            Hide();
            var index = 0;
            foreach (var option in options)
            {
                var button = Instantiate(buttonPrefab, container);
                button.gameObject.SetActive(true);
                // Options are numbered from 0 in the order given.
                option.Present(button, index++);
                // Reads the text the option just wrote, so this step must come after Present.
                button.name = button.TextElement.text;
                button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => SelectedEvent?.Invoke(option));
                buttons.Add(button);
            }
        }

        public void Hide()
        {
            // Destroy takes effect at the end of the frame, but the list is cleared now, so the
            // next Present starts with no buttons.
            foreach (var button in buttons) Destroy(button.gameObject);
            buttons.Clear();
        }
    }
}
