/*
 * Sets every listed text to one font size, remembering each old size by index so Undo can restore
 * it.
 */
using System;
using Forgotten.EventSystem;
using TMPro;
using UnityEngine;

namespace EventSystem.Actions
{
	[Serializable]
	public class SetTextSizeAction : ActionBase
	{
		[SerializeField]
		private float fontSize;
		
		[SerializeField]
		private TMP_Text[] texts = new TMP_Text[1];
		
		private float[] oldTextSizes;
		
		public override void Execute()
		{
			oldTextSizes = new float[texts.Length];
			
			for (int i = 0; i < texts.Length; i++)
			{
				TMP_Text text = texts[i];
				// For sizes 24 and 36 with fontSize 18, this stores [24, 36]; Undo puts back 24
				// and 36.
				oldTextSizes[i] = text.fontSize;
				text.fontSize = fontSize;
			}
		}
		
		public override void Undo()
		{
			for (int i = 0; i < texts.Length; i++)
			{
				texts[i].fontSize = oldTextSizes[i];
			}
		}
	}
}
