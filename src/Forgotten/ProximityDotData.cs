/*
 * Asset holding one dot scale per dot kind, each defaulting to 0.02 and exposed as read-only
 * properties.
 */
using UnityEngine;

namespace Forgotten {
/// <summary>
/// CreateAssetMenu adds this type under the Scrobs entry of the asset creation menu, so instances
/// can be made in the editor.
/// </summary>
[CreateAssetMenu(menuName = "Scrobs/ProximityDotData")]
public class ProximityDotData : ScriptableObject {
    [Header("Normal Dot Settings")]
    [SerializeField] private float normalScale = 0.02f;
    
    [Header("Interactable Dot Settings")]
    [SerializeField] private float interactableScale = 0.02f;
    
    [Header("Inspectable Dot Settings")]
    [SerializeField] private float inspectableScale = 0.02f;

    [Header("Dialogue Dot Settings")]
    [SerializeField] private float dialogueScale = 0.02f;
    
    [Header("End Day Dot Settings")]
    [SerializeField] private float endDayScale = 0.02f;

    public float NormalScale => normalScale;
    public float InteractableScale => interactableScale;
    public float InspectableScale => inspectableScale;
    public float DialogueScale => dialogueScale;
    public float EndDayScale => endDayScale;
}
}
