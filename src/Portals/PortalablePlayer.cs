/*
 * Sends teleport moves of the player's own root transform through the player controller instead of
 * writing the transform directly. Any other target falls back to the base handling.
 */
using Chinchillada.Foundation;
using Forgotten;
using UnityEngine;

namespace Portals
{
    public class PortalablePlayer : PortalableObject
    {
        [SerializeField]
        [FindComponent(SearchStrategy.InChildren)]
        private PlayerController player;
        
        protected override void SetPosition(Transform target, Vector3 position)
        {
            if (target != transform)
            {
                base.SetPosition(target, position);
                return;
            }
            
            player.MoveTo(position);
        }

        protected override void SetRotation(Transform target, Quaternion rotation)
        {
            if (target != transform)
            {
                base.SetRotation(target, rotation);
                return;
            }
            
            player.Rotate(rotation);
        }
    }
}
