/*
 * Read-only dictionary asset mapping string keys to playable assets, with every lookup delegated
 * to a serialized dictionary. AddPlayable keys each new asset by its name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chinchillada;
using UnityEngine;
using UnityEngine.Playables;

namespace Forgotten
{
	[CreateAssetMenu()]
	public class PlayableAssetCollection : ScriptableObject, IReadOnlyDictionary<string, PlayableAsset>
	{
		[SerializeField]
		private SerializableDictionary<string, PlayableAsset> playableAssetsByKey;

		public PlayableAsset this[string key] => playableAssetsByKey[key];
		public IEnumerable<string> Keys => playableAssetsByKey.Keys;
		public IEnumerable<PlayableAsset> Values => playableAssetsByKey.Values;
		public int Count => playableAssetsByKey.Count;

		public IEnumerator<KeyValuePair<string, PlayableAsset>> GetEnumerator() => playableAssetsByKey.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => playableAssetsByKey.GetEnumerator();

		public bool ContainsKey(string key) => playableAssetsByKey.ContainsKey(key);

		public bool TryGetValue(string key, out PlayableAsset value) => playableAssetsByKey.TryGetValue(key, out value);


		private void AddPlayable(PlayableAsset playableAsset)
		{
			// Rejects an asset already stored under any key; this scans all values.
			if (playableAssetsByKey.Values.Contains(playableAsset))
			{
				Debug.LogWarning($"{name} already contains: {playableAsset}", playableAsset);
				return;
			}
			
			// Rejects a different asset whose name collides, keeping the stored one; the warning
			// points at the existing asset, so adding a second asset named Intro highlights the
			// first.
			if (playableAssetsByKey.ContainsKey(playableAsset.name))
			{
				Debug.LogWarning($"{name} already contains a different asset with the same name {playableAsset.name}",
					playableAssetsByKey[playableAsset.name]);
				return;
			}

			playableAssetsByKey[playableAsset.name] = playableAsset;
		}

		private void AddPlayables(PlayableAsset[] playables)
		{
			// Each element goes through the same checks, so a rejected one only logs a warning and
			// the rest are still added.
			foreach (PlayableAsset playableAsset in playables)
			{
				AddPlayable(playableAsset);
			}
		}
	}
}
