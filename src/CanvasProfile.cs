/*
 * Supplies the dialogue dispatcher with named canvases. CanvasProfile holds a list of providers,
 * each pairing a name with a dialogue UI, and answers name lookups and requests for the full
 * canvas list. CanvasProfileComponent exposes an inspector-edited profile from a scene object by
 * forwarding every member to it.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

[System.Serializable]
public class CanvasProfile : ICanvasProfile
{
    /// <summary>
    /// Odin serializes this list because Unity's own serializer can't store interface-typed
    /// elements.
    /// </summary>
    [OdinSerialize]
    private List<IDialogueUIProvider> providers = new List<IDialogueUIProvider>();

    public IEnumerable<Dialogue.DialogueUIBase> Canvasses => 
        providers?.Select(provider => provider.DialogueUI) ?? Enumerable.Empty<Dialogue.DialogueUIBase>();

    [SerializeField]
    private bool startWithDefault = true;
    
    public bool StartWithDefault => startWithDefault;

    /// <summary>
    /// Builds a new instance on each access, with no providers and StartWithDefault true, so
    /// callers never share one list.
    /// </summary>
    public static CanvasProfile Default => new CanvasProfile {startWithDefault = true, providers = new List<IDialogueUIProvider>()};

    public bool TryGetCanvas(string canvasName, out Dialogue.DialogueUIBase canvas)
    {
        foreach(IDialogueUIProvider provider in providers) 
        {
            // Names compare with case-sensitive ordinal equality, and the first match in list
            // order wins.
            if (provider.Name != canvasName) 
            {
                continue;
            }

            canvas = provider.DialogueUI;
            return true;
        }

        canvas = null;
        return false;
    }

    public void ClearCanvasses()
    {
        foreach(IDialogueUIProvider provider in providers) 
        {
            provider.DialogueUI.DialogueComplete();
        }
    }
}

public class CanvasProfileComponent : Chinchillada.Foundation.ChinchilladaBehaviour, ICanvasProfile {
    
    [OdinSerialize]
    private ICanvasProfile profile = new CanvasProfile();

    public IEnumerable<Dialogue.DialogueUIBase> Canvasses => profile.Canvasses;
    public bool StartWithDefault => profile.StartWithDefault;
    public bool TryGetCanvas(string canvasName, out Dialogue.DialogueUIBase canvas) => profile.TryGetCanvas(canvasName, out canvas);
}
