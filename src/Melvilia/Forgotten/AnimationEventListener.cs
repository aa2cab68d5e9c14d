/*
 * Keeps the most recent messages passed to SaveMessage in a fixed-size ring, so conditions can ask
 * whether a message arrived lately.
 */
using System.Linq;
using UnityEngine;

namespace Melvilia.Forgotten
{
	public class AnimationEventListener : MonoBehaviour
	{
		public int messageCacheSize = 20;
		
		// Would really like to not serialize this, for c# validation sake
		public string[] messages;
		
		int currentIndex;

		private void OnCacheSizeChanged()
		{
			messages = new string[messageCacheSize];
		}

		void Awake()
		{
			messages = new string[messageCacheSize];
		}

		public void SaveMessage(string message)
		{
			messages[currentIndex++] = message;
			// Wraps the write index, so with a size of 20 the 21st message overwrites slot 0.
			currentIndex %= messageCacheSize;
		}
		
		public bool Contains(string message)
		{
			return messages.Contains(message);
		}
	}
}
