// Stand-in for UnityEngine.EventSystems.EventSystem: the current selection.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private GameObject selected;

        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject => selected;

        public void SetSelectedGameObject(GameObject selection) => selected = selection;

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
