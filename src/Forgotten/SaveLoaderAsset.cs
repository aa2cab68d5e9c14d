/*
 * Asset that wraps a serialized ISaveLoader and forwards every save, load, existence, wipe and
 * lookup call to it unchanged, returning its results; while the wrapped loader is unset, each call
 * throws a NullReferenceException.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Forgotten
{
	public class SaveLoaderAsset : SerializedScriptableObject, ISaveLoader, ISaver, ILoader
	{
		[OdinSerialize]
		private ISaveLoader saveLoader;

		public void Save<T> (string key, T value)
		{
			saveLoader.Save (key, value);
		}

		public void SaveAll (IEnumerable<ISavable> savables)
		{
			saveLoader.SaveAll (savables);
		}

		public T Load<T> (string key, T defaultValue)
		{
			return saveLoader.Load (key, defaultValue);
		}

		public bool SaveExists ()
		{
			return saveLoader.SaveExists ();
		}

		public void WipeSave () => saveLoader.WipeSave ();

		public int FindIndexLatestSceneWithSaveFile ()
		{
			return saveLoader.FindIndexLatestSceneWithSaveFile ();
		}
	}
}
