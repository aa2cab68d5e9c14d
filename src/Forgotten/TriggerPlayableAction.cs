/*
 * Plays the serialized playable asset on the PlayableDirector located by FindComponent, making it
 * the director's current asset.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.Playables;

namespace Forgotten
{
	[Serializable]
	public class TriggerPlayableAction : EventSystem.ActionBase
	{
		[SerializeField]
		[FindComponent]
		private PlayableDirector playableDirector;

		[SerializeField]
		private PlayableAsset playable;

		public override void Execute()
		{
			playableDirector.Play(playable);
		}
	}
}
