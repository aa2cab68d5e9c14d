/*
 * Selects the assigned UI element while the pointer hovers over this object, and clears the event
 * system's selection when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
	public class AutoSelect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField]
		private Selectable selectable;

		public void OnPointerEnter(PointerEventData eventData)
		{
			selectable.Select();
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
		}
	}
}
