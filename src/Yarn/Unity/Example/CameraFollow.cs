namespace Yarn.Unity.Example
{
    using UnityEngine;

    public class CameraFollow : MonoBehaviour
    {
        /// <summary>
        /// minPosition must not be greater than maxPosition.
        /// </summary>
        public float minPosition = -5.3f;
        public float maxPosition = 5.3f;

        public float moveSpeed = 1;

        public Transform target;

        /// <summary>
        /// The factor is moveSpeed times deltaTime. At speed 1 and 60 fps each frame covers 1/60 of
        /// the remaining gap, and a factor of 1 or more snaps straight to the target.
        /// </summary>
        void Update()
        {
            if (target == null)
            {
                // no target; abort
                return;
            }

            // linearly interpolate from our current position to the
            // target's position
            var destination = Vector3.Lerp(
                transform.position,
                target.position,
                moveSpeed * Time.deltaTime
            );

            // clamp the destination, ensuring it stays between minPosition
            // and maxPosition. Preserve our current y position and z position
            destination.x = Mathf.Clamp(destination.x, minPosition, maxPosition);
            destination.y = transform.position.y;
            destination.z = transform.position.z;

            transform.position = destination;
        }
    }
}
