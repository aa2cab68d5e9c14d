/*
 * Starts the PlayableDirector located by FindComponent with the playable it already has assigned.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.Playables;

namespace Forgotten
{
	[Serializable]
	public class ExecutePlayableDirectorAction : EventSystem.ActionBase
	{
		[SerializeField]
		[FindComponent]
		private PlayableDirector playableDirector;

		public override void Execute()
		{
			playableDirector.Play();
		}
	}
}
