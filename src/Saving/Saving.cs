/*
 * Event conditions and actions over save loaders: they check for any save, load the scene of the
 * latest save, and load or save a list of savables in one step.
 */
using System;
using System.Collections.Generic;
using Forgotten;
using Forgotten.EventSystem;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Saving
{
	[Serializable]
	public class AnySaveExistsCondition : ConditionBase
	{
		[OdinSerialize]
		private ISaveLoader saveLoader;

		/// <summary>
		/// Any index from 0 up counts here, whereas ES3SaveLoader.SaveExists requires an index
		/// above 0.
		/// </summary>
		public override bool IsSatisfied () => SaveHelper.IsValidSceneIndex (saveLoader.FindIndexLatestSceneWithSaveFile ());
	}

	[Serializable]
	public class LoadLatestSceneAction : ActionBase
	{
		[OdinSerialize]
		private ISaveLoader saveLoader;

		public override void Execute ()
		{
			var index = saveLoader.FindIndexLatestSceneWithSaveFile ();
			if (!SaveHelper.IsValidSceneIndex (index))
			{
				Debug.LogWarning ("No Save file found. for LoadLatestSceneAction. Loading first scene in build.");
				// A result of -1, or one beyond the build's scene count, falls back to scene 0.
				index = 0;
			}

			SceneManager.LoadScene (index);
		}

		public override void Undo ()
		{
		}
	}

	[Serializable]
	public class LoadSaveAction : ActionBase
	{
		[OdinSerialize]
		private ILoader saveLoader;
		[OdinSerialize]
		private List<ISavable> savables;

		public override void Execute ()
		{
			foreach (var savable in savables)
				savable.Load (saveLoader);
		}
	}

	[Serializable]
	public class SaveAction : ActionBase
	{
		[OdinSerialize]
		private ISaver saver;
		[OdinSerialize]
		private List<ISavable> savables;

		public override void Execute ()
		{
			saver.SaveAll (savables);
		}
	}

	public static class SaveHelper
	{
		/// <summary>
		/// With 5 scenes in the build, indices 0 to 4 are valid, while -1 and 5 are not.
		/// </summary>
		public static bool IsValidSceneIndex (int sceneIndex) => sceneIndex >= 0 && sceneIndex < SceneManager.sceneCountInBuildSettings;
	}
}
