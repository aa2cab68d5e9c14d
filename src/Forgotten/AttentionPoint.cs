/*
 * Turns the player's view toward this object when the component is enabled, then hands control
 * back. On enable a coroutine can block the look inputs. It then nudges the camera pitch and the
 * player yaw toward the point each frame until the view is within quitAngle degrees. After that it
 * keeps nudging with a strength that fades to zero over timeAfterStop seconds, restores input,
 * raises attentionDrawingFinished and executes restrictLookAction. Disabling the component stops
 * the coroutine, restores input and undoes the restriction.
 */
using System.Collections;
using Melvilia.Forgotten.Experimental;
using Chinchillada.Foundation;
using Chinchillada.Foundation.Coroutines;
using DG.Tweening;
using Forgotten.EventSystem;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;
using Math = Forgotten.Math;

namespace Forgotten
{
    public class AttentionPoint : ChinchilladaBehaviour
    {
        /// <summary>
        /// Scales the per-frame turn: the step passed to GetNewForward is deltaTime × multiplier ×
        /// strength.
        /// </summary>
        [SerializeField]
        private float strength = 2;
        [SerializeField]
        private Ease ease = Ease.OutQuad;
        [SerializeField]
        private float timeAfterStop = 1;
        /// <summary>
        /// Angle in degrees between the camera's rotation and the direction to this point; the
        /// first phase ends once the view is within it.
        /// </summary>
        [SerializeField]
        private float quitAngle = 25;
        [SerializeField]
        private float minimumMovementPerFrame = 0.5f;
        [OdinSerialize, FindNestedComponents]
        private RestrictLookAction restrictLookAction = new RestrictLookAction();
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private PlayerLook playerLook;
        [SerializeField]
        private bool disableLookInput = false;
        [SerializeField]
        private InputSo[] lookInputs;
        [SerializeField]
        private UnityEvent attentionDrawingFinished;

        /// <summary>
        /// Created in Awake, which Unity runs before OnEnable, so the routine can already be
        /// started there.
        /// </summary>
        private RoutineHandler routineHandler;

        protected override void Awake()
        {
            base.Awake();
            
            routineHandler = new RoutineHandler(this);
        }

        private void OnEnable()
        {
            routineHandler.StartRoutine(AttentionRoutine());
        }

        private void OnDisable()
        {
            // Input is restored first, then the routine is stopped so it cannot run on, then any
            // look restriction the routine executed is undone.
            EnableInput();
            routineHandler.Stop();
            restrictLookAction.Undo();
        }

        private IEnumerator AttentionRoutine()
        {
            DisableInput();
            
            float angleToPoint;
            // A do-while, so at least one nudge runs even when the view already points within
            // quitAngle.
            do
            {
                DrawAttention();
                var lookRot = Quaternion.LookRotation(transform.position - playerLook.transform.position, Vector3.up);
                angleToPoint = Quaternion.Angle(playerLook.transform.rotation, lookRot);
                
                yield return null;
            } while (angleToPoint > quitAngle);

            // Fade-out phase: the multiplier falls linearly from 1 to 0, so with timeAfterStop 1
            // it is 0.5 half a second in. With timeAfterStop 0 the loop is skipped, so the
            // division below is never reached.
            var endTime = Time.time + timeAfterStop;
            while (Time.time < endTime)
            {
                var timeMultiplier = (endTime - Time.time) / timeAfterStop;

                DrawAttention(timeMultiplier);
                
                yield return null;
            }
            
            EnableInput();
            attentionDrawingFinished?.Invoke();

            // Runs only after input is back and the event has fired, so listeners run before the
            // look is restricted.
            restrictLookAction.Execute();
        }

        private void DrawAttention(float multiplier = 1)
        {
            var magnitude = Time.deltaTime * multiplier * strength;
            var minMovement = minimumMovementPerFrame * Time.deltaTime;
            
            var cameraTransform = playerLook.transform;
            var toPoint = this.transform.position - cameraTransform.position;
            
            //Do x axis with camera.
            var cameraRight = cameraTransform.right;
            // Pitch is turned about the camera's right axis, while yaw below is turned about world
            // up on the player's forward.
            var cameraForward = playerLook.CameraTargetForward;
            var angleX = Math.GetAngleX(cameraForward, toPoint, cameraRight);
            var newCameraDir = GetNewForward(cameraForward, angleX, magnitude, minMovement, cameraRight);

            var playerForward = playerLook.PlayerTargetForward;
            var angleY = Math.GetAngleY(playerForward, toPoint);
            var newPlayerDir = GetNewForward(playerForward, angleY, magnitude, minMovement, Vector3.up);
            
            playerLook.SetTargetDirection(newCameraDir, newPlayerDir);
        }

        /// <summary>
        /// Treats the angle as a share of a half turn to get an ease position, then rotates forward
        /// by the eased share of the angle, with minMovement as a floor on that position. Example
        /// with strength 2, deltaTime 0.02 and angle 90: magnitude is 0.04, the position is 90/180
        /// × 0.04 = 0.02 against a floor of 0.5 × 0.02 = 0.01, and OutQuad at 0.02 gives 0.0396, so
        /// the turn is about 3.6 degrees.
        /// </summary>
        private Vector3 GetNewForward(Vector3 forward, float angle, float magnitude, float minMovement, Vector3 aroundAxis)
        {
            var timeToMove = Mathf.Max(Mathf.Abs(angle) / 180 * magnitude, minMovement);

            var eased = DOVirtual.EasedValue(0, angle, timeToMove, ease);

            return Quaternion.AngleAxis(eased, aroundAxis) * forward;
        }

        /// <summary>
        /// These Pop calls pair with the Push calls in DisableInput, and both do nothing when
        /// disableLookInput is off.
        /// </summary>
        private void EnableInput()
        {
            if (disableLookInput)
            {
                lookInputs.ForEach(input => input.Pop(this));
            }
        }

        private void DisableInput()
        {
            if (disableLookInput)
            {
                lookInputs.ForEach(input => input.Push(this));
            }
        }
    }
}
