using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Melvilia.Forgotten.Audio
{
	/// <summary>
	/// Plays an event from this object through the AudioManager while enabled, so the ambience
	/// mood reaches it too.
	/// </summary>
	public class DynamicAudioSpeaker : MonoBehaviour
	{
		[SerializeField] [EventRef] private string eventRef;

		public EventInstance eventInstance;

		private void OnEnable() =>
			eventInstance = AudioManager._instance.DeployAudioSpeaker(eventRef, this);

		private void OnDisable() =>
			AudioManager._instance.RemoveAudioSpeaker(eventInstance, this);
	}
}
