/*
 * Keeps a UI selection in place: when the selection becomes empty, the last selected object is
 * selected again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tests._Prototypes.Dialogue
{
	public class ReselectPrevOnClick : MonoBehaviour
	{
		private GameObject prevSelection;

		public void LateUpdate()
		{
			UnityEngine.EventSystems.EventSystem eventSystem = UnityEngine.EventSystems.EventSystem.current;

			// The Unity bool check on prevSelection also skips a destroyed previous selection.
			if (eventSystem.currentSelectedGameObject == null && prevSelection)
			{
				eventSystem.SetSelectedGameObject(prevSelection);
			}

			prevSelection = eventSystem.currentSelectedGameObject;
		}
	}
}
