using System.Collections.Generic;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using STOP_MODE = FMOD.Studio.STOP_MODE;

namespace Melvilia.Forgotten.Audio
{
	// Audio Manager requires:
	// - Garbage event instance cleanup
	// - Roomtone instance

	// ReSharper disable once InconsistentNaming
	[DefaultExecutionOrder(-100)]
	public class AudioManager : MonoBehaviour
	{
		public static AudioManager _instance;

		[Header("Ambience")]
		[EventRef] public string ambienceRef;
		public LayerMask layerMask;

		[Header("Universal SFX")]
		[SerializeField] [EventRef] private string showDotRef;
		[SerializeField] [EventRef] private string hideDotRef;
		[SerializeField] [EventRef] private string startBlinkRef;
		[SerializeField] [EventRef] private string stopBlinkRef;
		[SerializeField] [EventRef] private string diaOptionShowRef;
		[SerializeField] [EventRef] private string diaOptionSelectRef;

		private EventInstance blinkInst;

		// universal garbage instance cleanup
		private List<EventInstance> eventInstances = new List<EventInstance>();
		private List<DynamicAudioSpeaker> audioSpeakers = new List<DynamicAudioSpeaker>();
		// Made by InstantiateEvent and not yet seen playing, so not released while still stopped.
		private HashSet<EventInstance> unstartedInstances = new HashSet<EventInstance>();

		private EventInstance roomtoneInst;

		private void Awake()
		{
			// A second manager destroys only this component, not its GameObject.
			if (_instance != null)
			{
				Destroy(this);
				return;
			}

			_instance = this;
		}

		/// <summary>
		/// The roomtone follows this object and is not a one-shot; it is also tracked, so
		/// LateUpdate releases it once it stops, as it does when this manager is disabled.
		/// </summary>
		private void OnEnable() =>
			roomtoneInst = InstantiateAndPlayEvent(ambienceRef, gameObject, false);

		private void OnDisable() => StopEvent(roomtoneInst);

		private void LateUpdate()
		{
			// The loop runs backwards so RemoveAt does not skip entries; stopped instances, once
			// started, are released here, and nowhere else during play.
			for (var i = eventInstances.Count - 1; i >= 0; i--)
			{
				eventInstances[i].getPlaybackState(out PLAYBACK_STATE state);
				if (state != PLAYBACK_STATE.STOPPED)
					unstartedInstances.Remove(eventInstances[i]);
				else if (!unstartedInstances.Contains(eventInstances[i]))
				{
					eventInstances[i].release();
					eventInstances.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// The anchor argument is never used; the speaker's own object is the anchor.
		/// </summary>
		public EventInstance DeployAudioSpeaker(string eventRef, DynamicAudioSpeaker speaker, GameObject anchor = null)
		{
			EventInstance instance = InstantiateAndPlayEvent(eventRef, speaker.gameObject, false);
			audioSpeakers.Add(speaker);
			return instance;
		}

		public void RemoveAudioSpeaker(EventInstance eventInstance, DynamicAudioSpeaker speaker)
		{
			audioSpeakers.Remove(speaker);
			StopEvent(eventInstance);
		}

		public void SetAmbienceMood(int mood)
		{
			Debug.Log("ambience set to " + mood.ToString());
			SetParam(roomtoneInst, "mood", mood);
			// Speakers pick up the mood through their own instances, which are not the roomtone.
			for (int i = audioSpeakers.Count - 1; i >= 0; i--)
			{
				SetParam(audioSpeakers[i].eventInstance, "mood", mood);
			}
		}

		/// <summary>
		/// The instance is tracked but not started, so it is only released after the caller starts
		/// it and it stops, or on ClearInstances.
		/// </summary>
		public EventInstance InstantiateEvent(string eventRef)
		{
			EventInstance instance = RuntimeManager.CreateInstance(eventRef);
			eventInstances.Add(instance);
			unstartedInstances.Add(instance);
			return instance;
		}

		//Instantiates a gameobject for the event, tracks it, and plays it.
		//Attached and oneshot are optional
		public EventInstance InstantiateAndPlayEvent(string eventRef, GameObject anchor = null, bool oneshot = true)
		{
			// A null anchor falls back to this manager, so the event is always attached somewhere.
			if (anchor == null)
			{
				anchor = gameObject;
			}

			EventInstance instance = RuntimeManager.CreateInstance(eventRef);
			eventInstances.Add(instance);
			PlayEvent(instance, anchor, true, oneshot);
			return instance;
		}

		// Attaches and plays an EventInstance to a specific game object
		// To play an instance not tracked by the AudioManager (i.e. blink, dialogue voices, etc.)
		public void PlayEvent(EventInstance eventInstance, GameObject anchor = null, bool attach = true,
			bool oneshot = true)
		{
			if (attach && anchor != null)
			{
				// gets a reference to the game object and its rigidbody.
				Rigidbody anchorRb = anchor.GetComponent<Rigidbody>();

				// adds a kinematic rigidbody if the anchor has none
				if (anchorRb == null)
				{
					anchorRb = anchor.AddComponent<Rigidbody>();
					anchorRb.isKinematic = true;
				}

				// FMOD takes the rigidbody for velocity, which is why a kinematic one is added
				// when missing, so it does not disturb physics.
				RuntimeManager.AttachInstanceToGameObject(eventInstance, anchor.transform, anchorRb);
			}

			eventInstance.start();
		}

		// for tracking a moving game object emitter
		public void SetEventPosition(EventInstance eventInstance, Transform transform)
		{
			FMOD.ATTRIBUTES_3D attributes = RuntimeUtils.To3DAttributes(transform);
			eventInstance.set3DAttributes(attributes);
		}

		public void StopEvent(EventInstance eventInstance) =>
			eventInstance.stop(STOP_MODE.ALLOWFADEOUT);

		public void SetParam(EventInstance eventInstance, string paramRef, float paramValue) =>
			eventInstance.setParameterByName(paramRef, paramValue);

		public void SetGlobalParam(string paramRef, float paramValue) =>
			RuntimeManager.StudioSystem.setParameterByName(paramRef, paramValue);

		public float GetGlobalParam(string paramRef)
		{
			RuntimeManager.StudioSystem.getParameterByName(paramRef, out float value);
			return value;
		}

		public void ClearInstances() =>
			ClearInstances(STOP_MODE.ALLOWFADEOUT);

		/// <summary>
		/// Each instance is stopped with the given mode, then released and dropped; release lets a
		/// fade-out finish first.
		/// </summary>
		public void ClearInstances(STOP_MODE stopMode)
		{
			for (var i = eventInstances.Count - 1; i >= 0; i--)
			{
				eventInstances[i].stop(stopMode);
				eventInstances[i].release();
				eventInstances.RemoveAt(i);
			}
			unstartedInstances.Clear();
		}

		private void OnDestroy() => ClearInstances();

		public void PlayDialogueOptionShow() =>
			InstantiateAndPlayEvent(diaOptionShowRef, gameObject);

		public void PlayDialogueOptionSelect() =>
			InstantiateAndPlayEvent(diaOptionSelectRef, gameObject);

		public void BeginBlink() => InstantiateAndPlayEvent(startBlinkRef, gameObject);

		public void StopBlink() => InstantiateAndPlayEvent(stopBlinkRef, gameObject);

		public void PlayShowProximDotAud() => InstantiateAndPlayEvent(showDotRef, gameObject);

		public void PlayHideProximDotAud() => InstantiateAndPlayEvent(hideDotRef, gameObject);

		/// <summary>
		/// Only tracked instances are paused; instances played through PlayEvent alone keep
		/// playing.
		/// </summary>
		public void PauseAll()
		{
			foreach (EventInstance e in eventInstances)
			{
				e.setPaused(true);
			}
		}

		public void UnPauseAll()
		{
			foreach (EventInstance e in eventInstances)
			{
				e.setPaused(false);
			}
		}

		/// <summary>
		/// Volume is set through global FMOD parameters, so the bank must define vol_sfx and
		/// vol_music.
		/// </summary>
		public void SetSfxVol(float level) =>
			SetGlobalParam("vol_sfx", level);

		public void SetMusicVol(float level) =>
			SetGlobalParam("vol_music", level);

		public float GetSfxVol() => GetGlobalParam("vol_sfx");

		public float GetMusicVol() => GetGlobalParam("vol_music");

		private string GetPlaybackState(EventInstance eventInstance)
		{
			eventInstance.getPlaybackState(out PLAYBACK_STATE state);
			return state.ToString();
		}

		[ContextMenu("Print event instances")]
		private void PrintEventInstanceList()
		{
			for (int i = eventInstances.Count - 1; i >= 0; i--)
			{
				Debug.Log(eventInstances[i] + GetPlaybackState(eventInstances[i]));
			}
		}

		[ContextMenu("Print speaker instances")]
		private void PrintSpeakerInstanceList()
		{
			for (int i = audioSpeakers.Count - 1; i >= 0; i--)
			{
				Debug.Log(audioSpeakers[i].gameObject.name + GetPlaybackState(audioSpeakers[i].eventInstance));
			}
		}
	}
}
