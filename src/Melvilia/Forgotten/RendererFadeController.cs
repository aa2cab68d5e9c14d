/*
 * Cross-fades two sets of objects, each rendered by its own camera on a dedicated layer. Start
 * removes both layers from the main camera's culling mask. StartFading moves the objects'
 * renderers onto the layers and activates them. It then fades one RawImage in from 0 to 1 and the
 * other out from 1 to 0. When a fade completes, that camera's objects get their old layers back,
 * and the fade-out objects are disabled. Objects in enableDuringFade stay active until both fades
 * finish. Overlapping fades are rejected.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada;
using Chinchillada.Foundation;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Melvilia.Forgotten {
	public class RendererFadeController : ChinchilladaBehaviour {

		[System.Serializable]
		private class LayerCamera {
			[Tooltip("Camera used to render the layer. Takes the culling mask of the main camera together with the below layer")]
			[SerializeField] private Camera camera;
			[Layer] [SerializeField] private int layer;

			private IReadOnlyList<GameObject> targets;
			private Dictionary<GameObject, int> oldLayers;

			public int Layer => layer;

			public RenderTexture Activate(IReadOnlyList<GameObject> gameObjects) {
				this.targets = gameObjects;
				// The camera sees everything the main camera does plus its own layer.
				camera.cullingMask = LayerHelper.AddLayer(Camera.main.cullingMask, Layer);

				// A fresh dictionary per activation means Cleanup restores only the objects moved
				// by this fade.
				oldLayers = new Dictionary<GameObject, int>();
				foreach (var gameObject in gameObjects) {
					ApplyLayer(gameObject);
					// Targets are activated so they render during the fade even if they were
					// inactive before.
					gameObject.SetActive(true);
				}

				return camera.targetTexture;
			}

			public void Cleanup() {
				// Restore to old layers
				foreach (var gameObject in oldLayers.Keys) {
					gameObject.layer = oldLayers[gameObject];
				}
			}

			public void DisableTargets() {
				foreach (var target in targets) {
					// Destroyed targets compare as false here and are skipped.
					if (target) {
						target.SetActive(false);
					}
				}
			}

			private void ApplyLayer(GameObject target) {
				var renderers = target.GetComponentsInChildren<Renderer>();
				// Distinct matters: a GameObject with two renderers would otherwise be recorded
				// twice, and the second record would save the new layer as its old one.
				var gameObjects = renderers.Select(renderer => renderer.gameObject).Distinct();

				foreach (var gameObject in gameObjects) {
					oldLayers[gameObject] = gameObject.layer;
					gameObject.layer = layer;
				}
			}
		}

		[SerializeField] private bool adjustShadows = true;
		[SerializeField] private LayerCamera fadeOutCamera;
		[SerializeField] private LayerCamera fadeInCamera;
		[SerializeField] private RawImage fadeOutImage;
		[SerializeField] private RawImage fadeInImage;
		[SerializeField] private List<GameObject> enableDuringFade;
		/// <summary>
		/// Slot 0 holds the fade-in tween and slot 1 the fade-out tween; each clears its own slot
		/// when it is killed.
		/// </summary>
		[SerializeField] private readonly Tweener[] tweeners = new Tweener[2];
		
		private bool fadeInFinished;
		private bool fadeOutFinished;

		/// <summary>
		/// True while either tween is still active.
		/// </summary>
		public bool IsFading => tweeners.Any(tweener => tweener?.IsActive() == true);

		private void Start() {
			RemoveExclusiveLayersFromMainCam();
		}

		public void StartFading(RenderFadeOver fadeOver) {
			// A second fade is refused rather than queued or merged.
			if (IsFading) {
				throw new System.InvalidOperationException("can't start fading when something else is already fading.");
			}

			fadeOutFinished = false;
			fadeInFinished = false;
			
			SetActiveDuringFade(true);
			fadeOutCamera.Activate(fadeOver.FadeOutObjects);
			fadeInCamera.Activate(fadeOver.FadeInObjects);
			
			var totalDuration = fadeOver.TweenParams.duration;
			fadeInImage.enabled = true;
			fadeOutImage.enabled = true;
			
			// From(0) forces the image to start fully transparent regardless of its current alpha.
			var inFade = fadeInImage.DOFade(1, totalDuration)
				.From(0)
				.ApplyParams(fadeOver.TweenParams)
				.OnComplete(OnFadeInFinished)
				.OnKill(() => tweeners[0] = null);
			
			var outFade = fadeOutImage.DOFade(0, totalDuration)
					.From(1)
					.ApplyParams(fadeOver.TweenParams)
					.OnComplete(OnFadeOutFinished)
					.OnKill(() => tweeners[1] = null);

			// Stored after both tweens are built, and the OnKill callbacks clear these slots
			// again.
			tweeners[0] = inFade;
			tweeners[1] = outFade;
		}
		
		private void OnFadeInFinished() {
			fadeInCamera.Cleanup();
			fadeInFinished = true;
			OnFadeFinished();
		}

		private void OnFadeOutFinished() {
			fadeOutCamera.Cleanup();
			// Once Cleanup has restored their original layers, the fade-out objects would be
			// visible to the main camera again, so they are disabled.
			fadeOutCamera.DisableTargets();
			fadeOutFinished = true;
			OnFadeFinished();
		}

		private void OnFadeFinished() {
			// The two completions can arrive in either order; only the second one turns the
			// enableDuringFade objects off.
			if (fadeInFinished && fadeOutFinished) {
				SetActiveDuringFade(false);
			}
		}

		private void SetActiveDuringFade(bool active) {
			foreach (var gameObject in enableDuringFade) {
				gameObject.SetActive(active);
			}
		}

		private void RemoveExclusiveLayersFromMainCam() {
			// Camera.main must exist when Start runs.
			var mainCam = Camera.main;
			var cullingMask = mainCam.cullingMask;
			cullingMask = LayerHelper.RemoveLayer(cullingMask, fadeInCamera.Layer); 
			cullingMask = LayerHelper.RemoveLayer(cullingMask, fadeOutCamera.Layer);
			mainCam.cullingMask = cullingMask;
		}
	}
}
