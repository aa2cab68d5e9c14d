/*
 * On Awake, applies the configured cursor lock mode and visibility; by default the cursor is
 * locked and hidden.
 */
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class CursorStateInitializer : MonoBehaviour
    {
        [SerializeField]
        private CursorLockMode initialLockMode = CursorLockMode.Locked;
        [SerializeField]
        private bool initialCursorVisible;

        private void Awake()
        {
            Cursor.lockState = initialLockMode;
            Cursor.visible = initialCursorVisible;
        }
    }
}
