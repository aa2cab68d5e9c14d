/*
 * Highlights a UI Graphic by cross-fading its color to highlightColor and back to normalColor over
 * fadeDuration.
 */
using Chinchillada.Foundation;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace Forgotten {
	public class UIColorHighlight : HighlightBase {
		[SerializeField]
		private Color normalColor = Color.white;

		[SerializeField]
		private Color highlightColor = Color.gray;

		[SerializeField]
		private float fadeDuration = 0.1f;

		[SerializeField]
		[FindComponent]
		private Graphic targetGraphic;

		[SerializeField]
		private bool ignoreTimeScale = true;

		[SerializeField]
		private bool useAlpha = true;

		private void FadeTo(Color color) {
			// CrossFadeColor tweens the CanvasRenderer tint, which is multiplied with the
			// Graphic's own color. ignoreTimeScale keeps the fade running while time is scaled,
			// and useAlpha lets alpha change as well.
			targetGraphic.CrossFadeColor(color, fadeDuration, ignoreTimeScale, useAlpha);
		}


		protected override void ExecuteHighlight() {
			FadeTo(highlightColor);
		}

		protected override void StopHighlight() {
			FadeTo(normalColor);
		}
	}
}
