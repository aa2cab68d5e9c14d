/*
 * Each frame copies the type of the player's last active controller into the shared controller
 * type asset.
 */
using Rewired;
using UnityEngine;

namespace Forgotten
{
    public class ControllerTypeSyncer : MonoBehaviour
    {
        [SerializeField]
        private SharedControllerType sharedControllerType;
        [SerializeField]
        private PlayerReferenceAsset playerReference;

        private void Update()
        {
            var controller = playerReference.Player.controllers.GetLastActiveController();
            // With no last active controller the shared value keeps what it held.
            if (controller != null)
            {
                sharedControllerType.Value = controller.type;
            }
        }
    }
}
