// Stand-in for UnityEngine.EventSystems.EventSystem: the current selection, with select and deselect events.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private GameObject selected;
        private bool selecting;

        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject => selected;

        /// <summary>Deselects the old selection and selects the new one, raising OnDeselect and OnSelect on their handlers.</summary>
        public void SetSelectedGameObject(GameObject selection)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + selection + "while already selecting an object.");
                return;
            }
            if (selection == selected) return;
            selecting = true;
            try
            {
                var data = new BaseEventData(this);
                UIEvents.Execute<IDeselectHandler>(selected, h => h.OnDeselect(data));
                selected = selection;
                UIEvents.Execute<ISelectHandler>(selected, h => h.OnSelect(data));
            }
            finally
            {
                selecting = false;
            }
        }

        private void OnEnable()
        {
            if (current == null) current = this;
        }

        private void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}
