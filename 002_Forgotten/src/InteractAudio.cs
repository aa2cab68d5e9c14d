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
        // Each call adds a new component that stays on the object, so repeated calls accumulate
        // emitters.
        AudioSourceComponent asc = gameObject.AddComponent<AudioSourceComponent>();
        asc.eventRef = eventRef;
        asc.InstantiatePlaySound();
    }
    
    public void PlayAudioEventAttached()
    {
        AudioSourceComponent asc = gameObject.AddComponent<AudioSourceComponent>();
        asc.eventRef = eventRef;
        asc.InstantiatePlaySound();
    }
}
