using System.Collections.Generic;
using UnityEngine;

namespace Melvilia.Forgotten {
	/// <summary>
	/// One cross-fade for the RendererFadeController: the objects that fade out, the objects that
	/// fade in, and the tween settings.
	/// </summary>
	public class RenderFadeOver : MonoBehaviour {
		[SerializeField] private List<GameObject> fadeOutObjects = new List<GameObject>();
		[SerializeField] private List<GameObject> fadeInObjects = new List<GameObject>();
		[SerializeField] private TweenParams tweenParams = new TweenParams();

		public IReadOnlyList<GameObject> FadeOutObjects => fadeOutObjects;
		public IReadOnlyList<GameObject> FadeInObjects => fadeInObjects;
		public TweenParams TweenParams => tweenParams;
	}
}
