using FMOD.Studio;
using UnityEngine;

namespace Melvilia.Forgotten.Audio
{
	/// <summary>
	/// A sound source in the scene whose event instance the AudioManager tracks.
	/// </summary>
	public class DynamicAudioSpeaker : MonoBehaviour
	{
		public EventInstance eventInstance;
	}
}
