/*
 * Moves the player's CharacterController from two axis inputs plus gravity on every unrestricted
 * frame. It also exposes itself through a static Instance and offers teleport and rotate helpers.
 * Each frame's speed is the base movement speed times moveSpeedMultiplier, and in debug builds the
 * sprint multiplier applies while sprint is held. Inputs are pushed with this component as owner
 * in OnEnable and popped in OnDisable, so axis reads only work while it is enabled.
 */
using Melvilia.Forgotten.Experimental;
using Chinchillada.Foundation;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    public class PlayerController : ChinchilladaBehaviour
    {
        [SerializeField]
        public float movementSpeed = 6f;
        [SerializeField] float gravity = -20f;

        [SerializeField, FindComponent] public CharacterController controller;
        [SerializeField] InputSo horizontalInput;
        [SerializeField] InputSo verticalInput;
        [SerializeField, FindComponent(SearchStrategy.InChildren)] public Camera playerCamera;
        [SerializeField] UnityEvent groundMovementEvent;

        /// <summary>
        /// Only the y component is used. It builds up as a falling velocity and is reset while
        /// grounded.
        /// </summary>
        private Vector3 gravityVelocity;

        private bool muteFootsteps = false;

        public bool MuteFootsteps
        {
            get => muteFootsteps;
            set => muteFootsteps = value;
        }

        public Transform headPosition;

        [field: SerializeField, FindComponent(SearchStrategy.InChildren)]
        public PlayerLook PlayerLook { get; private set; }

        /// <summary>
        /// Set in Awake, so the most recently awakened controller is the one returned.
        /// </summary>
        public static PlayerController Instance { get; private set; }
        public bool Restricted { get; set; } = false;

        [SerializeField] InputSo sprintInput;
        [SerializeField] float sprintSpeedMultiplier;
        /// <summary>
        /// Extra speed factor applied on top of movementSpeed; 1 leaves speed unchanged.
        /// </summary>
        [HideInInspector] public float moveSpeedMultiplier = 1f;

        [UsedImplicitly]
        public float MovementSpeed
        {
            get { return movementSpeed; }
            private set { movementSpeed = value; }
        }

        public void SetMovementSpeed(float speed)
        {
           movementSpeed = speed;
        }

        protected override void Awake()
        {
            Instance = this;
            base.Awake();
        }

        private void OnEnable()
        {
            horizontalInput.Push(this);
            verticalInput.Push(this);
            sprintInput.Push(this);
        }

        private void OnDisable()
        {
            horizontalInput.Pop(this);
            verticalInput.Pop(this);
            sprintInput.Pop(this);
        }

        private void Update()
        {
            // A restricted player skips gravity as well as movement, so it stays in the air if
            // restricted mid-fall.
            if (Restricted)
            {
                return;
            }
            
            HandleMovement();
        }

        private void HandleMovement()
        {
            var dt = Time.deltaTime;

            if (controller.isGrounded)
            {
                if (gravityVelocity.y < 0)
                {
                    // Held at a small negative value rather than zero so the controller keeps
                    // being pressed onto the ground while grounded.
                    gravityVelocity.y = -2f;
                }

                if (!muteFootsteps)
                {
                    // Fires on every grounded frame, including frames with no input.
                    groundMovementEvent.Invoke();
                }
            }

            var horizontal = horizontalInput.GetAxis(this);
            var vertical = verticalInput.GetAxis(this);

            // If either axis read returns null, the frame is skipped, including gravity.
            if (horizontal is not { } || vertical is not { })
            {
                return;
            }

            // For example, 6 speed × 1 multiplier at a 0.016 s frame gives a step of 0.096 units.
            var delta = dt * movementSpeed * moveSpeedMultiplier;

            if (Debug.isDebugBuild)
            {
                // Sprint applies only in development builds because of the isDebugBuild check
                // above.
                if (sprintInput.GetButton(this) ?? false)
                {
                    delta *= sprintSpeedMultiplier;
                }
            }

            var movement = transform.right * horizontal.Value +
                           transform.forward * vertical.Value;

            // Normalizing gives diagonal input the same speed as straight input; zero input stays
            // zero.
            movement = movement.normalized * delta;

            // Gravity accumulates as a velocity, scaled by dt into this frame's displacement.
            gravityVelocity.y += gravity * dt;

            // Example: starting from −2 with gravity −20, after a 0.1 s frame the velocity is −4
            // and this frame drops 0.4 units.
            var finalMovement = movement + gravityVelocity * dt;
            controller.Move(finalMovement);
        }

        public void Restrict(bool shouldRestrict)
        {
            Restricted = shouldRestrict;
        }

        public void MoveTo(Vector3 dst)
        {
            // The controller is disabled around the direct position write so it does not keep its
            // old position in place of the new one.
            controller.enabled = false;

            transform.position = dst;

            controller.enabled = true;
        }

        public void MoveTo(Vector3 dst, Quaternion rotation)
        {
            controller.enabled = false;

            transform.position = dst;
            PlayerLook.SetRotation(rotation);

            controller.enabled = true;
        }

        /// <summary>
        /// Disables the controller around the rotation change just as the MoveTo helpers do.
        /// </summary>
        public void Rotate(Quaternion rotation)
        {
            controller.enabled = false;

            PlayerLook.SetRotationHard(rotation);

            controller.enabled = true;
        }
    }
}
