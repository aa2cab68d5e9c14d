/*
 * Component pairing a target of type T with a SaveKey asset; it exposes both read-only and saves
 * nothing itself.
 */
using Chinchillada.Foundation;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
	public class KeySaver<T> : ChinchilladaBehaviour
	{
		public SaveKey Key => saveKey;

		public T Target => target;

		[OdinSerialize]
		[FindComponent]
		private T target;
		[SerializeField]
		private SaveKey saveKey;
	}
}
