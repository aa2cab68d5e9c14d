/*
 * Keeps one dot per interactable in range of the InteractionFocus, checked every LateUpdate.
 * Interactables new to range get a ProximityDotImage under dotImagesParent. Those that left range
 * fade out and are destroyed, and the rest are repositioned. A second dictionary does the same
 * with CoffeeNoInteractImage while CoffeeInteractable is set, and fades all coffee dots out once
 * it is not. Entries are removed only after their image has been destroyed. ShowDots and HideDots
 * toggle the whole parent object.
 */
using System.Collections.Generic;
using System.Linq;
using Melvilia.Forgotten;
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Forgotten {
public class ProximityDotCanvas : MonoBehaviour
{
    [SerializeField]
    [FindComponent(SearchStrategy.InScene)]
    private InteractionFocus interactionFocus;
    
    [SerializeField] private Transform dotImagesParent;
    [SerializeField] private ProximityDotImage dotImagePrefab;
    [SerializeField] private CoffeeNoInteractImage coffeeNoInteractPrefab;

    [SerializeField] private LayerMask visibilityBlockingLayers;
    
    /// <summary>
    /// Keyed by interactable. An entry stays here while its dot fades out and is dropped once the
    /// dot object is gone.
    /// </summary>
    private Dictionary<Interactable, ProximityDotImage> previousInteractables = new Dictionary<Interactable, ProximityDotImage>();
    private Dictionary<Interactable, CoffeeNoInteractImage> previousCoffeeInteractables = new Dictionary<Interactable, CoffeeNoInteractImage>();

    public void ShowDots() {
        dotImagesParent.gameObject.SetActive(true);
    }

    public void HideDots() {
        dotImagesParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// LateUpdate runs after every Update, so dot positions reflect this frame's camera and object
    /// movement.
    /// </summary>
    private void LateUpdate() {
        CheckInteractables();
        if (interactionFocus.CoffeeInteractable)
        {
            CheckCoffeeInteractables();
        }
        else
        {
            RemoveCoffeeInteractables();
        }
    }

    private void CheckInteractables() {
        // In range but without a dot yet. An interactable that leaves and comes back while its old
        // dot is still fading is still a key, so it gets a new dot only after the old one is
        // removed.
        List<Interactable> interactablesToInitialize = interactionFocus.InteractablesInRange
            .Except(previousInteractables.Keys)
            .ToList();

        // Had a dot but is no longer in range.
        List<Interactable> interactablesToDestroy = previousInteractables.Keys
            .Except(interactionFocus.InteractablesInRange)
            .ToList();
        
        foreach (Interactable interactable in interactablesToInitialize) {
            ProximityDotImage proximityDotImage = Instantiate(dotImagePrefab, dotImagesParent);
            // Stores the dot on the interactable so its own code can reach it.
            interactable.ProximityDotImage = proximityDotImage;
            previousInteractables
                .Add(key: interactable, value: proximityDotImage);
            proximityDotImage.name = $"{proximityDotImage.name} {interactable.transform.name}";
            proximityDotImage.InitializeDot(interactable.ProximityDotType, visibilityBlockingLayers);
            
            // An interactable already focused when it enters range starts with the focused
            // animator state.
            if (interactable.IsFocussed)
            {
                proximityDotImage.ChangeDot(true);
            }
            
            // Non-inspectables always start shown. Inspectables flagged to show the focus dot from
            // start, or already inspected, start shown only when focused. Any other inspectable
            // starts shown.
            if (!(interactable is Inspectable inspectable))
            {
                proximityDotImage.ShowDot();
            }
            else
            {
                if (inspectable.ShowFocusDotFromStart || inspectable.HasInspected)
                {
                    if (inspectable.IsFocussed)
                    {
                        proximityDotImage.ShowDot();
                    }
                    else
                    {
                        proximityDotImage.HideDot();
                    }
                }
                else
                {
                    proximityDotImage.ShowDot();
                }
            }
        }

        foreach (Interactable interactable in interactablesToDestroy) {
            // Runs every frame while the interactable is out of range; HideAndDestroyDot ignores
            // repeats.
            previousInteractables[interactable].HideAndDestroyDot();
        }

        // Clean and update remaining tips
        foreach (Interactable interactable in previousInteractables.Keys) {
            // A destroyed Unity object tests false here. Removing a key invalidates the Keys
            // enumeration, so the loop breaks at once. At most one dead entry is dropped per
            // frame, and the dots after it skip their update that frame.
            if (!previousInteractables[interactable]) {
                previousInteractables.Remove(interactable);
                break;
            }
            if(!interactable.IsInteractive)
            {
                previousInteractables[interactable].HideDot();
            }

            // Position and show or hide state are refreshed for every live dot, including ones
            // that are fading out.
            previousInteractables[interactable].UpdateProximityDotPosition(interactable);
                    
        }
    }
    
    private void CheckCoffeeInteractables()
    {
        List<Interactable> interactablesToInitialize = interactionFocus.CoffeeInteractablesInRange
            .Except(previousCoffeeInteractables.Keys)
            .ToList();

        List<Interactable> interactablesToDestroy = previousCoffeeInteractables.Keys
            .Except(interactionFocus.CoffeeInteractablesInRange)
            .ToList();
        
        foreach (Interactable interactable in interactablesToInitialize) {
            // Coffee dots are not stored on the interactable, unlike normal dots.
            CoffeeNoInteractImage proximityDotImage = Instantiate(coffeeNoInteractPrefab, dotImagesParent);
            previousCoffeeInteractables
                .Add(key: interactable, value: proximityDotImage);
            proximityDotImage.name = $"{proximityDotImage.name} {interactable.transform.name}";
            proximityDotImage.InitializeDot(interactable.ProximityDotType, visibilityBlockingLayers);

            // The starting state follows WouldBeFocussed, the same test UpdateProximityDotPosition
            // uses each frame.
            if (interactable.WouldBeFocussed)
            {
                proximityDotImage.ShowDot();
            }
            else
            {
                proximityDotImage.HideDot();
            }
        }

        foreach (Interactable interactable in interactablesToDestroy) {
            previousCoffeeInteractables[interactable].HideAndDestroyDot();
        }

        // Clean and update remaining tips
        foreach (Interactable interactable in previousCoffeeInteractables.Keys) {
            if (!previousCoffeeInteractables[interactable]) {
                previousCoffeeInteractables.Remove(interactable);
                break;
            }
            if(!interactable.IsInteractive)
            {
                previousCoffeeInteractables[interactable].HideDot();
            }

            previousCoffeeInteractables[interactable].UpdateProximityDotPosition(interactable);
                    
        }
    }

    private void RemoveCoffeeInteractables()
    {
        // HideAndDestroyDot only starts a fade, so a dot is not yet destroyed when first checked.
        // Its entry is removed on a later frame after the fade ends, one entry per frame.
        foreach (Interactable interactable in previousCoffeeInteractables.Keys) {
                previousCoffeeInteractables[interactable].HideAndDestroyDot();
                if (!previousCoffeeInteractables[interactable]) {
                    previousCoffeeInteractables.Remove(interactable);
                    break;
                }
        }
    }
    
}
}
