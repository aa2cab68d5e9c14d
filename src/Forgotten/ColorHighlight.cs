/*
 * Tints the materials of chosen renderers toward a highlight color and back, using DOTween. Awake
 * gathers each color property named in colorProperties from every distinct material on
 * targetRenderers minus ignoredRenderers. It records each property's starting color. Highlighting
 * tweens each property to the color the shared strategy makes from that original, and stopping
 * tweens it back.
 */
using System.Collections.Generic;
using System.Linq;
using Melvilia.Forgotten;
using Chinchillada.Foundation;
using DG.Tweening;
using UnityEngine;

namespace Forgotten {
	public class ColorHighlight : HighlightBase {

		/// <summary>
		/// Static, so every instance shares one strategy object.
		/// </summary>
		private static readonly IColorHighlightStrategy strategy = new IColorHighlightStrategy.Additive();

		[SerializeField]
		private Color highlightColor;

		[SerializeField]
		private TweenParams tweenParams;

		[SerializeField]
		private string[] colorProperties = { "_Color", "_Color2" };

		[SerializeField]
		[FindComponent(SearchStrategy.InChildren)]
		private List<Renderer> targetRenderers;

		[SerializeField]
		private List<Renderer> ignoredRenderers;

		private ColorProperty[] properties;

		protected override void Awake() {
			base.Awake();
			// ToArray runs the lazy query once, so materials and original colors are fixed at
			// Awake. Later edits to the renderer lists are not picked up.
			properties = BuildProperties().ToArray();
		}

		protected override void ExecuteHighlight() {
			if (properties == null) {
				throw new System.InvalidOperationException("Highlight Properties are null!");
			}

			foreach (ColorProperty property in properties) {
				// The target is built from the recorded original rather than the current color, so
				// repeated highlights never compound.
				Color finalColor = strategy.PrepareColor(property.OriginalColor, highlightColor);
				property.Set(finalColor, tweenParams);
			}
		}

		protected override void StopHighlight() {
			foreach (ColorProperty property in properties) {
				property.Revert(tweenParams);
			}
		}

		private IEnumerable<ColorProperty> BuildProperties() {
			IEnumerable<Material> materials =
				from render in targetRenderers.Except(ignoredRenderers)
				from material in render.materials
				select material;

			// Distinct gives a material shared by several renderers one tween per property instead
			// of two competing ones.
			foreach (Material material in materials.Distinct()) {
				foreach (string colorProperty in colorProperties) {
					if (material.HasProperty(colorProperty)) {
						yield return new ColorProperty(material, colorProperty);
					}
				}
			}
		}


		[System.Serializable]
		private class ColorProperty {
			private readonly Material material;
			private readonly string property;

			private Tweener tweener;

			public Color OriginalColor { get; }

			public ColorProperty(Material material, string property) {
				this.material = material;
				this.property = property;
				this.OriginalColor = material.GetColor(property);
			}

			public void Set(Color color, TweenParams @params) {
				TweenColor(color, @params);
			}

			public void Revert(TweenParams @params) {
				TweenColor(OriginalColor, @params);
			}

			private void TweenColor(Color target, TweenParams tweenParams) {
				// Only one tween runs per property. A new one starts from the current color, so a
				// revert during a fade continues from mid-way.
				tweener?.Kill();
				tweener = DOTween.To(GetColor, SetColor, target, tweenParams.duration).ApplyParams(tweenParams);
				// Writes the exact target once the tween ends.
				tweener.onComplete = () => SetColor(target);
			}

			private Color GetColor() {
				return material.GetColor(property);
			}

			private void SetColor(Color color) {
				material.SetColor(property, color);
			}

			public override string ToString() {
				return $"{material.name}/{property}";
			}
		}
	}
}
