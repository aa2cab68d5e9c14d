/*
 * Selects dialogue option buttons by where the camera points. Each unpaused frame it drops the
 * previous selection, sphere-casts along the camera's forward axis, and selects the listed button
 * the cast hits, updating the EventSystem and raising selection events. While enabled it registers
 * with the continue-dialogue inputs and shows the cursor, undoing both on disable.
 */
using System.Linq;
using Chinchillada.Foundation;
using Forgotten;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OptionSelector : ChinchilladaBehaviour
{
    [SerializeField, FindComponent(SearchStrategy.Root)]
    private Camera cam;

    [SerializeField]
    private Button[] options;
    
    [SerializeField]
    private float sphereCastRadius;

    public UnityEvent<Button> onObjectSelected;

    public UnityEvent<Button> onObjectDeselected;

    [SerializeField]
    private Button currentSelection;

    [SerializeField]
    private InputSo[] continueDialogueActions;

    [SerializeField]
    private PlayerCursorHandler cursorHandler;
    
    private void OnEnable()
    {
        continueDialogueActions.Push(this);
        
        if(cursorHandler != null)
        {
            cursorHandler.ShowCursor();
        }
    }

    private void OnDisable()
    {
        continueDialogueActions.Pop(this);

        if(cursorHandler != null)
        {
            cursorHandler.HideCursor();
        }
    }

    private void Update()
    {
        // While time is stopped the frame is skipped entirely, so the last selection stays.
        if(Time.timeScale == 0f)
        {
            return;
        }

        Transform camTransform = cam.transform;

        // Because deselection runs first, a button that stays under the cast gets a deselect and a
        // select event again on every frame.
        Deselect();
        
        if (!Physics.SphereCast(camTransform.position, sphereCastRadius, camTransform.forward, out RaycastHit hit))
        {
            return;
        }
        
        Button newSelection = options.FirstOrDefault(option => option.transform == hit.transform);
        if (newSelection.SafeIsUnityNull())
        {
            Deselect();
        }
        else
        {
            Select(newSelection);
        }
    }

    private void Select(Button button)
    {
        currentSelection = button;
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(currentSelection.gameObject);
        continueDialogueActions.Consume();

        onObjectSelected.Invoke(button);
    }

    private void Deselect()
    {
        // Only a selection that is one of the listed options is cleared, so a selection set
        // elsewhere is left alone.
        if(!currentSelection.SafeIsUnityNull() && options.Any(o => currentSelection.transform == o.transform))
        {
            onObjectDeselected.Invoke(currentSelection);
            currentSelection = null;
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
