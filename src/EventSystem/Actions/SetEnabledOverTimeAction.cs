/*
 * Activates or deactivates a list of game objects one after another over totalDuration, paced by a
 * curve sampled each frame, optionally in shuffled order. Setup, run on enable, creates the
 * routine handler that Execute uses, so the component must be enabled first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Chinchillada.Foundation.Coroutines;
using Forgotten;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace EventSystem.Actions
{
	[Serializable]
	public class SetEnabledOverTimeAction : ComponentAction
	{
		[SerializeField]
		private bool setEnabled;

		[SerializeField]
		private float totalDuration = 0.8f;

		[SerializeField]
		private bool randomOrder;

		[OdinSerialize]
		private ICurve speedCurve;

		[SerializeField]
		private List<GameObject> gameObjects;

		[SerializeField]
		private UnityEvent finishedEvent;

		private RoutineHandler routineHandler;

		public override void Execute()
		{
			List<GameObject> objectsToEnable = randomOrder ? gameObjects.RandomOrder().ToList() : gameObjects;
			IEnumerator enable = EnableOverTime(objectsToEnable);
			routineHandler.StartRoutine(enable);
		}

		public override void Setup()
		{
			base.Setup();
			routineHandler = new RoutineHandler(this);
		}

		public override void Undo() { }

		private IEnumerator EnableOverTime(IReadOnlyList<GameObject> targets)
		{
			float startTime = Time.time;
			float animationTime = 0;
			int lastIndex = -1;
			while (animationTime <= totalDuration)
			{
				animationTime = Time.time - startTime;

				float percentage = Mathf.Clamp01(animationTime / totalDuration);
				// With 11 targets, a sample of 0.3 gives floor(3.0) = 3, so indices up to 3 are
				// set this frame.
				int untilIndex = Mathf.FloorToInt(speedCurve.Sample(percentage) * (targets.Count - 1));
				EnableTo(untilIndex);
				lastIndex = untilIndex;

				yield return null;
			}
			
			// Due to floating point errors we might not have reached the last element
			EnableTo(targets.Count - 1);
			
			// Fires after every remaining entry has been set.
			finishedEvent.Invoke();
			
			void EnableTo(int untilIndex)
			{
				// Begins after lastIndex so only entries newly reached this frame are touched;
				// destroyed entries are skipped.
				for(int i = lastIndex + 1; i <= untilIndex; ++i)
				{
					GameObject go = targets[i];
					if (!go)
					{
						continue;
					}
					
					go.SetActive(setEnabled);
				}
			}
		}
		
		/// <summary>
		/// Editor context-menu helper that appends the transform's children to gameObjects through
		/// AddNew.
		/// </summary>
		[ContextMenu("Add Children to targets")]
		private void AddChildObjects()
		{
			IEnumerable<GameObject> objects = transform.GetChildren().Select(child => child.gameObject);
			
			gameObjects.AddNew(objects);
		}
	}
}
