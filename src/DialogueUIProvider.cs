/*
 * Pairs a canvas name with a dialogue UI so profiles can look canvases up by name; the
 * MonoBehaviour version reads both from inspector fields.
 */
using Chinchillada.Foundation;
using Dialogue;
using UnityEngine;

internal interface IDialogueUIProvider
{
    string Name { get; }

    DialogueUIBase DialogueUI { get; }
}

public class DialogueUIProvider : ChinchilladaBehaviour, IDialogueUIProvider
{
    [SerializeField]
    private string canvasName;

    public string Name => canvasName;
    
    [SerializeField, FindComponent(SearchStrategy.Self)]
    private DialogueUIBase canvas;
    
    private void TakeNameFromGameObject()
    {
        if (canvas == null) 
        {
            throw new System.Exception("field canvas needs to be filled before we can take it's name");
        }
        canvasName = canvas.gameObject.name;
    }

    public DialogueUIBase DialogueUI => canvas;
}
