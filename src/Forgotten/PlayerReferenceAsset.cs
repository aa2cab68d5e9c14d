/*
 * Asset naming a Rewired player by index; Player stays null until Initialize looks it up by that
 * index.
 */
using UnityEngine;
using Rewired;
using Sirenix.OdinInspector;

namespace Forgotten
{
    [CreateAssetMenu(menuName = "Scrobs/Player Reference")]
    public class PlayerReferenceAsset : SerializedScriptableObject, IPlayerReference
    {
        [SerializeField] 
        private int playerIndex;

        public int PlayerIndex => playerIndex;
        public Player Player { get; private set; }

        public void Initialize()
        {
            Player = this.GetPlayer();
        }
    }
}
