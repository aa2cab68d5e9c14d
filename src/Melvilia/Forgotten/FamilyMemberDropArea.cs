/*
 * Records whether the pointer is over this drop area and shows a highlight while it is. The branch
 * reads InArea when a drag ends to accept or refuse the photo.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Melvilia.Forgotten
{
	public class FamilyMemberDropArea : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField] private GameObject highlight;

		private bool inArea;

		public bool InArea => inArea;

		public void OnPointerEnter(PointerEventData eventData)
		{
			inArea = true;
			highlight.SetActive(true);
		}
		
		public void OnPointerExit(PointerEventData eventData)
		{
			inArea = false;
			highlight.SetActive(false);
		}
	}
}
