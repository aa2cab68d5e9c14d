using FMOD.Studio;
using FMODUnity;
using UnityEngine;

/// <summary>
/// Plays its FMOD event attached to this object; each play makes a new instance that is released
/// when it stops.
/// </summary>
public class AudioSourceComponent : MonoBehaviour
{
    [EventRef]
    public string eventRef;

    private EventInstance instance;

    public void InstantiatePlaySound()
    {
        instance = RuntimeManager.CreateInstance(eventRef);
        RuntimeManager.AttachInstanceToGameObject(instance, transform, null);
        instance.start();
        instance.release();
    }

    public void StopSound()
    {
        instance.stop(STOP_MODE.ALLOWFADEOUT);
    }
}
