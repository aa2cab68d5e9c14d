/*
 * On Start, resolves the shared player reference asset to its Rewired player so input assets can
 * query it.
 */
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten
{
    public class PlayerInputInitializer : ChinchilladaBehaviour
    {
        [SerializeField]
        [DefaultAsset("ref_PlayerInput")]
        private PlayerReferenceAsset player;

        private void Start()
        {
            player.Initialize();
        }
    }
}
