/*
 * Translates SaveKey assets into registered guid strings, so saved data is keyed by guid. Values
 * can be plain data or other SaveKeys; a SaveKey value is stored as its guid and turned back into
 * a key on load by reverse lookup.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten.Saving
{
	public class SaveDatabase : SerializedScriptableObject
	{
		[OdinSerialize]
		private Dictionary<SaveKey, string> keyGuids = new Dictionary<SaveKey, string>();

		public void Save (ISaver saver, SaveKey key, SaveKey value)
		{
			var keyGuid = KeyToGuid (key);
			var valueGuid = KeyToGuid (value);
			saver.Save (keyGuid, valueGuid);
		}

		public void Save<T> (ISaver saver, SaveKey key, T value)
		{
			var keyGuid = KeyToGuid (key);
			saver.Save (keyGuid, value);
		}

		public T Load<T> (ILoader loader, SaveKey key, T defaultValue = default)
		{
			var keyGuid = KeyToGuid (key);
			return loader.Load (keyGuid, defaultValue);
		}

		public bool TryLoad (ILoader loader, SaveKey key, out SaveKey item)
		{
			var keyGuid = KeyToGuid (key);
			// A null result means the key was absent; a stored guid missing from the database
			// throws MissingKeyException instead of returning false.
			var valueGuid = loader.Load<string> (keyGuid, null);
			if (valueGuid != null)
			{
				item = GuidToKey (valueGuid);
				return true;
			}

			item = null;
			return false;
		}

		private SaveKey GuidToKey (string guid)
		{
			// Linear scan over all entries; if two keys share a guid, the first one enumerated
			// wins.
			foreach (var key in keyGuids.Keys)
			{
				var otherGuid = keyGuids[key];
				if (string.Equals (guid, otherGuid))
					return key;
			}

			throw new MissingKeyException (guid, this);
		}

		private string KeyToGuid (SaveKey key)
		{
			// Unregistered keys throw UnknownSaveKeyException; a null key makes TryGetValue throw
			// ArgumentNullException.
			if (keyGuids.TryGetValue (key, out var guid))
				return guid;

			throw new UnknownSaveKeyException (key, this);
		}
	}

	internal class MissingKeyException : Exception
	{
		public MissingKeyException (string guid, SaveDatabase database)
			: base ($"No key found in ({database}) for guid ({guid})")
		{
		}
	}

	public class UnknownSaveKeyException : Exception
	{
		public UnknownSaveKeyException (SaveKey key, SaveDatabase database)
			: base ($"key ({key}) unregistered with database ({database})")
		{
		}
	}
}
