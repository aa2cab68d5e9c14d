/*
 * Turns this object each frame toward the line from a point a set distance in front of a camera,
 * keeping chosen Euler axes fixed. It falls back to the main camera when none is assigned.
 */
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten {
    public class LookAtTarget : ChinchilladaBehaviour
    {
        [SerializeField]
        private Camera target;

        [SerializeField] [Tooltip("How far in front of the camera should we track?")]
        private float distanceInFrontOfTarget;

        [SerializeField] [Tooltip("In meters per second")]
        private float turnSpeed;
        
        [SerializeField] [Tooltip("Add a little extra rotation")]
        private Vector3 extraRotation;

        [SerializeField]
        private Axis freezeAxis;
        
        private void Start() {
            if (target == null) {
                target = Camera.main;
            }
        }

        private void Update() {
            HandleRotation();
        }

        private void HandleRotation()
        {
            var ownTransform = transform;
            
            Vector3 position = ownTransform.position;
            Quaternion currentRotation = ownTransform.rotation;
            
            var currentEulerAngles = currentRotation.eulerAngles;

            var camTransform = target.transform;
            
            Vector3 cameraViewerPosition = camTransform.position + camTransform.forward * distanceInFrontOfTarget;

            // LookRotation points the object's forward from that point through the object. Because
            // extraRotation is multiplied on the right, it is applied in the object's own frame.
            var turnTowardRot = Quaternion.LookRotation(position - cameraViewerPosition) * Quaternion.Euler(extraRotation);
            // The Slerp factor is a per-frame fraction, not a speed. With turnSpeed 5 at 60 frames
            // per second, it covers about 8% of the remaining angle each frame, and factors above
            // 1 snap straight to the target.
            Quaternion intendedRotation = Quaternion.Slerp(currentRotation, turnTowardRot, turnSpeed * Time.deltaTime);

            Vector3 newRotation = intendedRotation.eulerAngles;
            newRotation.x = this.Restrain(Axis.X, currentEulerAngles.x, newRotation.x);
            newRotation.y = this.Restrain(Axis.Y, currentEulerAngles.y, newRotation.y);
            newRotation.z = this.Restrain(Axis.Z, currentEulerAngles.z, newRotation.z);

            ownTransform.rotation = Quaternion.Euler(newRotation);
        }

        /// <summary>
        /// Any axis set in freezeAxis keeps its current Euler angle; the other axes take the new
        /// value.
        /// </summary>
        private float Restrain(Axis axis, float oldRot, float newRot)
        {
            if ((this.freezeAxis & axis) == 0)
            {
                return newRot;
            }

            return oldRot;
        }
    }
}
