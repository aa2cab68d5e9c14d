using Chinchillada.Foundation;
using UnityEngine;

namespace Portals
{
    /// <summary>
    /// An object that travels through portals: while inside a portal's trigger, crossing its plane
    /// along the portal's forward moves it to the partner portal, mirrored as the portal camera
    /// mirrors the view.
    /// </summary>
    public class PortalableObject : ChinchilladaBehaviour
    {
        private Portal portal;

        private float previousSide;

        public void EnterPortal(Portal enteredPortal)
        {
            portal = enteredPortal;
            previousSide = SideOf(enteredPortal);
        }

        public void ExitPortal(Portal exitedPortal)
        {
            if (portal == exitedPortal)
            {
                portal = null;
            }
        }

        private void LateUpdate()
        {
            if (!portal || !portal.OtherPortal)
            {
                return;
            }

            float side = SideOf(portal);
            if (previousSide < 0f && side >= 0f)
            {
                Teleport();
                return;
            }

            previousSide = side;
        }

        private float SideOf(Portal target) =>
            Vector3.Dot(transform.position - target.transform.position, target.transform.forward);

        private void Teleport()
        {
            Transform portalTransform = portal.transform;
            Transform otherPortalTransform = portal.OtherPortal.transform;
            Quaternion halfTurn = Quaternion.Euler(0f, 180f, 0f);

            Vector3 relativePosition = halfTurn * portalTransform.InverseTransformPoint(transform.position);
            Quaternion relativeRotation = halfTurn * (Quaternion.Inverse(portalTransform.rotation) * transform.rotation);

            // The partner's trigger hands the object its new portal once it overlaps it.
            portal = null;
            SetPosition(transform, otherPortalTransform.TransformPoint(relativePosition));
            SetRotation(transform, otherPortalTransform.rotation * relativeRotation);
        }

        protected virtual void SetPosition(Transform target, Vector3 position)
        {
            target.position = position;
        }

        protected virtual void SetRotation(Transform target, Quaternion rotation)
        {
            target.rotation = rotation;
        }
    }
}
