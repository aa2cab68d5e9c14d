using UnityEngine;
using FMODUnity;

public class InteractAudio : MonoBehaviour
{
    /// <summary>
    /// Lets the Inspector pick an FMOD event path for this field.
    /// </summary>
    [EventRef]
    public string eventRef;

    public bool playOnStart;

    private AudioSourceComponent asc;
    
    // Start is called before the first frame update
    void Start()
    {
        if (playOnStart)
        {
            PlayAudioEvent();
        }
    }

    public void PlayAudioEvent()
    {
        // The first call adds the component; later calls reuse it, each playing a new instance.
        if (asc == null) asc = gameObject.AddComponent<AudioSourceComponent>();
        asc.eventRef = eventRef;
        asc.InstantiatePlaySound();
    }
    
    public void PlayAudioEventAttached()
    {
        if (asc == null) asc = gameObject.AddComponent<AudioSourceComponent>();
        asc.eventRef = eventRef;
        asc.InstantiatePlaySound();
    }
}
