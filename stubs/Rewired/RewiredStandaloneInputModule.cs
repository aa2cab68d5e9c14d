// Stand-in for Rewired's RewiredStandaloneInputModule (Rewired.Integration.UnityUI): a press of its submit action submits the event system's selection.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
    /// <summary>
    /// Only the submit action is handled; unlike Rewired's module, no navigation, cancel or pointer
    /// events are sent.
    /// </summary>
    public class RewiredStandaloneInputModule : MonoBehaviour
    {
        [SerializeField] private int[] rewiredPlayerIds = { 0 };
        [SerializeField] private string m_SubmitButton = "UISubmit";

        private void Update()
        {
            var system = UnityEngine.EventSystems.EventSystem.current;
            foreach (var id in rewiredPlayerIds)
                if (ReInput.players.GetPlayer(id).GetButtonDown(m_SubmitButton) && system != null && system.currentSelectedGameObject != null)
                {
                    UIEvents.ExecuteHierarchy<ISubmitHandler>(system.currentSelectedGameObject, h => h.OnSubmit(new BaseEventData(system)));
                    return;
                }
        }
    }
}
