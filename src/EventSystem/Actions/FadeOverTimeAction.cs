/*
 * Fades a list of objects in or out by tweening the alpha of their materials' color, starting each
 * object's fade in a curve-paced sequence over totalDuration. Setup, run on enable, creates the
 * routine handler that Execute uses, so the component must be enabled first. Fading in zeroes the
 * alpha of every object and activates it before any tween starts. Fading out deactivates each
 * object once its own tween time has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Chinchillada.Foundation.Coroutines;
using DG.Tweening;
using Forgotten;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace EventSystem.Actions
{
	[Serializable]
	public class FadeOverTimeAction : ComponentAction
	{
		[SerializeField]
		private bool fadeIn;

		[SerializeField]
		private float totalDuration = 0.8f;

		[SerializeField]
		private float fadeDuration = 0.5f;

		[SerializeField]
		private bool randomOrder;

		[OdinSerialize]
		private ICurve speedCurve;

		[SerializeField]
		private List<GameObject> objects;

		[SerializeField]
		private UnityEvent finishedEvent;

		/// <summary>
		/// Shader color property whose alpha is changed; materials without it are skipped.
		/// </summary>
		private string colorPropertyName = "_Color";
		private RoutineHandler routineHandler;

		public override void Execute()
		{
			if (fadeIn)
			{
				SetupFadeInObjects();
			}

			List<GameObject> objectsToEnable = randomOrder ? objects.RandomOrder().ToList() : objects;
			IEnumerator enable = EnableOverTime(objectsToEnable);
			routineHandler.StartRoutine(enable);
		}

		private void SetupFadeInObjects()
		{
			foreach (GameObject go in objects)
			{
				// Includes inactive children, so their alpha is already zero when the object is
				// activated.
				foreach (Renderer rend in go.GetComponentsInChildren<Renderer>(true).ToList())
				{
					foreach (Material mat in rend.materials)
					{
						if (mat.HasProperty(colorPropertyName))
						{
							Color color = mat.GetColor(colorPropertyName);
							color.a = 0;
							mat.SetColor(colorPropertyName, color);
						}
					}
				}
				
				go.SetActive(true);
			}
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
				// Index reached so far is the floor of the sample times Count - 1: with 5 targets,
				// a sample of 0.5 gives 2, so indices 0 to 2 start fading; a later sample of 0.8
				// gives 3, adding only index 3.
				int untilIndex = Mathf.FloorToInt(speedCurve.Sample(percentage) * (targets.Count - 1));
				EnableTo(untilIndex);
				lastIndex = untilIndex;

				yield return null;
			}
			
			// Due to floating point errors we might not have reached the last element
			EnableTo(targets.Count - 1);
			
			// Fires once the last fade has started; the last tweens can still run for up to
			// fadeDuration.
			finishedEvent.Invoke();
			
			void EnableTo(int untilIndex)
			{
				// Starts after lastIndex so earlier entries are not faded again; destroyed entries
				// are skipped.
				for(int i = lastIndex + 1; i <= untilIndex; ++i)
				{
					GameObject go = targets[i];
					if (!go)
					{
						continue;
					}

					foreach (Renderer rend in go.GetComponentsInChildren<Renderer>().ToList())
					{
						foreach (Material mat in rend.materials)
						{
							if(fadeIn)
							{
								FadeIn(go);
							}
							else
							{
								FadeOut(go);
							}
						}
					}
				}
			}
		}

		private void FadeIn(GameObject target)
		{
			foreach (Renderer rend in target.GetComponentsInChildren<Renderer>().ToList())
			{
				foreach (Material mat in rend.materials)
				{
					if (mat.HasProperty(colorPropertyName))
					{
						mat
							.DOFade(1, colorPropertyName, fadeDuration);
					}
				}
			}
		}

		private void FadeOut(GameObject target)
		{
			StartCoroutine(DoFadeOut(target));
		}

		private IEnumerator DoFadeOut(GameObject target)
		{
			foreach (Renderer rend in target.GetComponentsInChildren<Renderer>().ToList())
			{
				foreach (Material mat in rend.materials)
				{
					if (mat.HasProperty(colorPropertyName))
					{
						mat.DOFade(0, colorPropertyName, fadeDuration);
					}
				}
			}
			
			// Deactivates only after the tween has had fadeDuration to finish.
			yield return new WaitForSeconds(fadeDuration);
			target.SetActive(false);
		}
	}
}
