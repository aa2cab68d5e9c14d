/*
 * An event-system action that runs a dialogue instance on the configured runner with the chosen
 * canvas profile.
 */
using Chinchillada.Foundation;
using Dialogue;
using Forgotten.EventSystem;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

[System.Serializable]
public class StartDialogueAction : ActionBase
{
    [OdinSerialize]
    private DialogueInstance dialogue;
    
    [TooltipAttribute("Register what text canvases you want to use for the dialogue. Can be left empty, in which case it all defaults to the Main text element.")]
    [OdinSerialize]
    private ICanvasProfile canvasProfile = new CanvasProfile();

    [OdinSerialize, FindComponent(SearchStrategy.Root)]
    private IDialogueRunner dialogueRunner;

    public override void Execute()
    {
        // When the profile field is reported null, Default is used, so the dialogue starts on the
        // dispatcher's default canvas with no named canvases.
        ICanvasProfile targetProfile = !canvasProfile.IsNull() ? canvasProfile : CanvasProfile.Default;
        dialogue.RunDialogue(dialogueRunner, targetProfile);
    }
}
