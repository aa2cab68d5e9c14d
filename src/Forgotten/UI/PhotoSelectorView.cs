/*
 * Turns a list of photos into spawned buttons, one each, with the photo's cutout as image and its
 * name, and raises Selected with that photo on a click; Hide destroys every button it spawned.
 */
namespace Forgotten.UI
{
    using System;
    using System.Collections.Generic;
    using Chinchillada.Foundation;
    using Chinchillada.Foundation.UI;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Lays out one button a photo, showing its cutout and named after it; a click reports that
    /// photo.
    /// </summary>
    public class PhotoSelectorView : ChinchilladaBehaviour, ISelectorView<PhotoDefinition>
    {
        [SerializeField] private PrefabSpawner<Button> buttonSpawner;

        private readonly List<Button> buttons = new List<Button>();

        public event Action<PhotoDefinition> Selected;

        public void Show(List<PhotoDefinition> items)
        {
            // Show adds to any buttons already shown; calling Hide first starts from an empty
            // list.
            foreach (var photo in items)
            {
                var button = buttonSpawner.Spawn();
                button.name = photo.name;
                button.GetComponent<Image>().sprite = photo.Cutout;
                // With no subscriber, a click does nothing.
                button.onClick.AddListener(() => Selected?.Invoke(photo));
                buttons.Add(button);
            }
        }

        public void Hide()
        {
            foreach (var button in buttons)
            {
                Destroy(button.gameObject);
            }

            buttons.Clear();
        }
    }
}
