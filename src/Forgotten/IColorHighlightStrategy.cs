/*
 * Maps a base color and a highlight color to one output color; the three nested serializable
 * strategies add the two, return the highlight alone, or mix them by a weight.
 */
using System;
using UnityEngine;

namespace Forgotten
{
	public interface IColorHighlightStrategy
	{
		Color PrepareColor(Color color, Color highlight);
        
		[Serializable] public class Additive : IColorHighlightStrategy
		{
			public Color PrepareColor(Color color, Color highlight) =>
				color + highlight;
		}

		[Serializable] public class Swap : IColorHighlightStrategy
		{
			public Color PrepareColor(Color _, Color highlight) =>
				highlight;
		}

		[Serializable] public class Blend : IColorHighlightStrategy
		{
			[SerializeField] private float highlightWeight = .5f;
            
			/// <summary>
			/// With weight .5, red (1,0,0,1) and highlight blue (0,0,1,1) give (.5,0,.5,1); at
			/// weight 1 only the highlight remains.
			/// </summary>
			public Color PrepareColor(Color color, Color highlight) =>
				highlight * highlightWeight + color * (1f - highlightWeight);
		}
	}
}
