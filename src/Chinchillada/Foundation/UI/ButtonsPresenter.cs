/*
 * Shows options on a fixed set of child buttons and raises SelectedEvent with the option of the
 * clicked button. Awake wires each button's click to its index once. Present then maps options to
 * buttons by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Chinchillada.Foundation.UI
{
    /// <summary>
    /// Presents options on its buttons, one option a button, and reports the option whose button is clicked.
    /// Buttons without an option are hidden.
    /// </summary>
    public class ButtonsPresenter : ChinchilladaBehaviour, IMultipleChoicePresenter<IOption>
    {
        [SerializeField, FindComponent(SearchStrategy.InChildren)]
        private ButtonController[] buttons;

        private IOption[] options = new IOption[0];

        public event Action<IOption> SelectedEvent;

        public void Present(IEnumerable<IOption> options)
        {
            this.options = options.ToArray();
            for (var i = 0; i < buttons.Length; i++)
            {
                // With 5 buttons and 3 options, buttons 0 to 2 are shown and 3 to 4 are hidden;
                // options past the button count are not shown.
                bool shown = i < this.options.Length;
                buttons[i].gameObject.SetActive(shown);
                if (shown)
                    this.options[i].Present(buttons[i]);
            }
        }

        public void Hide()
        {
            options = new IOption[0];
            foreach (ButtonController button in buttons)
                button.gameObject.SetActive(false);
        }

        protected override void Awake()
        {
            base.Awake();
            for (var i = 0; i < buttons.Length; i++)
            {
                // The copy gives each listener its own index. The listener reads options when the
                // click happens, so it follows whatever Present set last.
                int index = i;
                buttons[i].GetComponent<Button>().onClick.AddListener(() => SelectedEvent?.Invoke(options[index]));
            }

            // Starts with every button hidden and no options.
            Hide();
        }
    }
}
