using Forgotten.EventSystem;
using Sirenix.Utilities;
using UnityEngine;

namespace Melvilia.Forgotten
{
	[System.Serializable]
	public class IsViewingPhotoCondition : ConditionBase
	{
		[SerializeField] 
		private ViewableViewer photoViewer;
		[SerializeField, Tooltip("If this is null, it checks for holding ANY viewable.")] 
		private Viewable isViewingThis;
		
		/// <summary>
		/// If isViewingThis is unset, any displayed viewable counts. If it is set, that exact
		/// viewable must be the one shown.
		/// </summary>
		public override bool IsSatisfied()
		{
			// Only the Displaying state counts; other viewer states return false.
			bool isDisplayingAnyPhoto = photoViewer.CurrentState == ViewableViewer.State.Displaying;
			
			// if we are not displaying a photo then it doesn't matter what photo it is
			if (isViewingThis.SafeIsUnityNull())
			{
				return isDisplayingAnyPhoto;
			}
			
			// Otherwise check if we are displaying the photo in question
			return isDisplayingAnyPhoto && isViewingThis == photoViewer.Viewable;
		}
	}
}
