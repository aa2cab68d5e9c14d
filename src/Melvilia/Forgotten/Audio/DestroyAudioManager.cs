/*
 * StopMusic stops and releases every tracked audio instance immediately, then destroys the audio
 * manager's game object.
 */
using UnityEngine;
using STOP_MODE = FMOD.Studio.STOP_MODE;

namespace Melvilia.Forgotten.Audio
{
	public class DestroyAudioManager : MonoBehaviour
	{
		public void StopMusic()
		{
			// ambient sounds
			AudioManager._instance.ClearInstances(STOP_MODE.IMMEDIATE);
			Destroy(AudioManager._instance.gameObject);
		}
	}
}
