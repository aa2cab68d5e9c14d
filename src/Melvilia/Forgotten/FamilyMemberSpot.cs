/*
 * Shows a highlight while the pointer is over this spot. Disabling the spot clears the highlight,
 * so it does not stay lit when the spot is shown again.
 */
using Forgotten.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Melvilia.Forgotten
{
	public class FamilyMemberSpot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField] private GameObject highlight;
		
		public void OnPointerEnter(PointerEventData eventData)
		{
			highlight.SetActive(true);
		}
		
		public void OnPointerExit(PointerEventData eventData)
		{
			highlight.SetActive(false);
		}

		private void OnDisable()
		{
			highlight.SetActive(false);
		}
	}
}
