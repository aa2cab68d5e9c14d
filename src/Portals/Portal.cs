using Chinchillada.Foundation;
using UnityEngine;

namespace Portals
{
    /// <summary>
    /// One end of a portal pair. Its trigger tells a portable object when it is near enough to
    /// cross; the object is seen from, and walks in along, the portal's forward.
    /// </summary>
    public class Portal : ChinchilladaBehaviour
    {
        [SerializeField]
        private Portal otherPortal;

        [SerializeField]
        [FindComponent(SearchStrategy.InChildren)]
        private Renderer portalRenderer;

        public Portal OtherPortal => otherPortal;

        public Renderer PortalRenderer => portalRenderer;

        private void OnTriggerEnter(Collider other)
        {
            PortalableObject portable = other.GetComponent<PortalableObject>();
            if (portable)
            {
                portable.EnterPortal(this);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            PortalableObject portable = other.GetComponent<PortalableObject>();
            if (portable)
            {
                portable.ExitPortal(this);
            }
        }
    }
}
