/*
 * Stores save data with Easy Save in one file per scene build index, placed under folder and
 * prefix. Single writes and batched SaveAll calls both go to the active scene's file. Load
 * searches only the files of earlier build indices, newest first, and the latest-file lookup backs
 * SaveExists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Forgotten
{
	[Serializable]
	public class ES3SaveLoader : ISaveLoader, ISaver, ILoader
	{
		public void Save<T> (string key, T value)
		{
			var path = GetSaveFilePathForCurrentScene ();
			ES3.Save (key, value, path);
		}

		public void SaveAll (IEnumerable<ISavable> savables)
		{
			var path = GetSaveFilePathForCurrentScene ();
			var es3Saver = new ES3Saver (path);
			es3Saver.SaveAll (savables);
		}

		public T Load<T> (string key, T defaultValue)
		{
			var scene = SceneManager.GetActiveScene ();
			// Starts one below the active scene, so in build index 0 the loop never runs and
			// defaultValue is returned.
			for (var sceneIndex = scene.buildIndex - 1; sceneIndex >= 0; sceneIndex--)
			{
				var path = BuildSavePath (sceneIndex);
				if (ES3.KeyExists (key, path))
					return ES3.Load (key, path, defaultValue);
			}
			return defaultValue;
		}

		/// <summary>
		/// Greater than zero, so a save file that exists only for build index 0 does not count.
		/// </summary>
		public bool SaveExists () => FindIndexLatestSceneWithSaveFile () > 0;

		public void WipeSave ()
		{
			ES3.DeleteDirectory (folder);
		}

		public int FindIndexLatestSceneWithSaveFile ()
		{
			// Begins at the lower of maxBuildIndexToLoad and the last build index: with the
			// default 30 and 12 scenes, it checks 11 down to 0.
			for (var sceneIndex = Mathf.Min (maxBuildIndexToLoad, SceneManager.sceneCountInBuildSettings - 1); sceneIndex >= 0; sceneIndex--)
			{
				if (ES3.FileExists (BuildSavePath (sceneIndex)))
					return sceneIndex;
			}
			return -1;
		}

		private string GetSaveFilePathForCurrentScene ()
		{
			var scene = SceneManager.GetActiveScene ();
			return BuildSavePath (scene.buildIndex);
		}

		/// <summary>
		/// With the defaults, build index 3 gives save/save_3.
		/// </summary>
		private string BuildSavePath (int sceneIndex) => $"{folder}/{prefix}{sceneIndex}";

		[SerializeField]
		private string folder = "save";
		[SerializeField]
		private string prefix = "save_";
		[SerializeField]
		private int maxBuildIndexToLoad = 30;

		[SuppressMessage ("ReSharper", "AssignNullToNotNullAttribute")]
		public class ES3Saver : ISaver, IDisposable
		{
			private readonly ES3Writer writer;

			public ES3Saver (string path)
			{
				var settings = new ES3Settings (path, null);
				writer = ES3Writer.Create (settings);
			}

			public void SaveAll (IEnumerable<ISavable> savables)
			{
				foreach (var savable in savables)
					savable.Save (this);
				writer.Save ();
			}

			void ISaver.Save<T> (string key, T value)
			{
				writer.Write (key, value);
			}

			public void Dispose ()
			{
				writer?.Dispose ();
			}
		}
	}
}
