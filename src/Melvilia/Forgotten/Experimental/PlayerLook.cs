using System;
using Chinchillada.Foundation;
using DG.Tweening;
using UnityEngine;

namespace Melvilia.Forgotten.Experimental
{
	// ReSharper disable once InconsistentNaming
	public class PlayerLook : ChinchilladaBehaviour
	{
		[SerializeField] private PlayerSettingsSo settings;
		[SerializeField] private global::Forgotten.PlayerController playerBody;
		[SerializeField] private bool delayTracking;
		[SerializeField] private Ease ease;
		[SerializeField] private global::Forgotten.InputSo horizontalLookInput;
		[SerializeField] private global::Forgotten.InputSo verticalLookInput;
		[SerializeField, Tooltip("How much up and down can we see? I degrees.")] private float verticalViewAngle = 85f;

		// un-set in inspector
		private float angleToPlayerTargetForward;
		private Vector3 restrictionDirection;
		private float restrictionHorizontal;
		private float restrictionVertical;

		[SerializeField,
		 Tooltip("Made to solve annoying jumpy startup camera. Tweak this number if the startup feels unresponsive")]
		private int numIgnoredStartupFrames = 5;

		[SerializeField] private float loopClampRange = 50f;
		[SerializeField] private float minMove = 0.05f;
		[SerializeField] private float trackingStrength = 5f;
		[SerializeField] private float controllerSensitivityMultiplier;

		public Vector3 PlayerTargetForward { get; set; }
		public Vector3 CameraTargetForward { get; set; }

		public bool DisableLookInput { get; set; }
		public bool Restricted { get; set; }

		/// <summary>
		/// Look input is pushed on enable and popped on disable, so this component only reads the
		/// axes while it is active; targets are reset so the first frame starts from the current
		/// facing.
		/// </summary>
		private void OnEnable()
		{
			verticalLookInput.Push(this);
			horizontalLookInput.Push(this);
			ResetTargetRotationVectors();
		}

		private void OnDisable()
		{
			horizontalLookInput.Pop(this);
			verticalLookInput.Pop(this);
		}

		public void ResetTargetRotationVectors()
		{
			PlayerTargetForward = playerBody.transform.forward;
			CameraTargetForward = transform.forward;
		}

		private void Start() =>
			Cursor.lockState = CursorLockMode.Locked;

		/// <summary>
		/// Nothing rotates while the frame count is below numIgnoredStartupFrames, so large input
		/// deltas from the first frames of a load are dropped.
		/// </summary>
		private void Update()
		{
			// ignore first frames. Wait for scene to load etc
			if (Time.frameCount < numIgnoredStartupFrames)
			{
				return;
			}

			HandleRotation();
		}

		private void HandleRotation()
		{
			// The horizontal source picks the sensitivity for both axes, so a joystick on the
			// vertical axis alone still uses mouse sensitivity.
			float sensitivity = settings.MouseSensitivity;
			if (horizontalLookInput.GetSource() == Rewired.ControllerType.Joystick)
			{
				sensitivity = settings.JoystickSensitivity;
			}

			// With DisableLookInput the range is zero, but the body and camera still ease toward
			// their stored targets.
			float movementRange = sensitivity * Time.deltaTime;
			if (DisableLookInput)
			{
				movementRange = 0;
			}

			float horizontalLookAxis = horizontalLookInput.GetAxis(this, true) ?? 0;
			
			// The body yaws first, so the camera's right and forward read below already include
			// this frame's yaw.
			Quaternion targetPlayerRot = CalculatePlayerRotation(horizontalLookAxis * movementRange);
			playerBody.transform.rotation = targetPlayerRot;

			float verticalLookAxis = verticalLookInput.GetAxis(this, true) ?? 0;

			// Y inversion is applied only for joystick input; mouse pitch is never inverted.
			if (verticalLookInput.GetSource() == Rewired.ControllerType.Joystick
			    && settings.InvertYAxis)
			{
				verticalLookAxis = -verticalLookAxis;
			}

			Quaternion targetCameraRot = CalculateCameraRotation(verticalLookAxis * movementRange);
			transform.rotation = targetCameraRot;
		}

		// adjusts postivie or negative angles the right way given a signed angle
		private float LoopClampAngle(float newAngle, float oldAngle)
		{
			if (Mathf.Approximately(Mathf.Sign(newAngle), Mathf.Sign(oldAngle)))
			{
				return newAngle;
			}

			if (Mathf.Abs(oldAngle) < loopClampRange)
			{
				return newAngle;
			}

			// adjust to correct angle (up to proximity close)
			return oldAngle;
		}

		private Quaternion CalculatePlayerRotation(float mouseX)
		{
			// yawing adjustments
			var playerBodyTransform = playerBody.transform;
			var forward = playerBody.transform.forward;
			var upDirection = playerBodyTransform.up;

			// The offset is applied to the stored target, not the current forward, so input adds
			// up while smoothing trails behind.
			Vector3 newForward = Quaternion.AngleAxis(mouseX, upDirection) * PlayerTargetForward;

			// clamp our rotation (loop around problem)
			float angle = Vector3.SignedAngle(forward, newForward, upDirection);
			angleToPlayerTargetForward = LoopClampAngle(angle, angleToPlayerTargetForward);

			// The angle is measured from the current forward, so the target is rebuilt from it and
			// stays within 180 degrees.
			newForward = Quaternion.AngleAxis(angleToPlayerTargetForward, Vector3.up) * forward;

			if (Restricted)
			{
				// NOTE: this clamps our yaw based on the restricted direction of looking left/right
				// we use there X and Z because the directions are horizontal. The restrictionHorizontal is related to
				// clamping the horizontal movement not previous horizontal angle
				Vector3 dirRestrictionClamped = new Vector3(restrictionDirection.x, 0, restrictionDirection.z);
				float relativeAngle = Vector3.SignedAngle(dirRestrictionClamped, newForward, Vector3.up);
				// The horizontal cone is split evenly about the restriction direction: a width of
				// 90 gives plus or minus 45 degrees.
				float halfHorizontal = restrictionHorizontal / 2;
				newForward = Quaternion.AngleAxis(
					Mathf.Clamp(relativeAngle, -halfHorizontal, halfHorizontal),
					Vector3.up) * dirRestrictionClamped;
			}

			PlayerTargetForward = newForward;

			Quaternion targetRot = Quaternion.LookRotation(PlayerTargetForward, upDirection);
			return LerpRotation(playerBodyTransform.rotation, targetRot);
		}
		
		private Quaternion CalculateCameraRotation(float mouseY)
		{
			var localCameraTransform = transform;
			var right = localCameraTransform.right;
			var forward = localCameraTransform.forward;
			// pitch adjustments
			Vector3 newForward = Quaternion.AngleAxis(-mouseY, right) * CameraTargetForward;
			
			// clamp our pitch
			Vector3 forwardFlattened = new Vector3(forward.x, 0, forward.z);
			// Measured at the target's own heading, so this frame's yaw doesn't count as pitch.
			var unclampedAngle = global::Forgotten.Math.GetAngleX(forwardFlattened, newForward, right);
			var clampedAngle = Mathf.Clamp(unclampedAngle, -verticalViewAngle, verticalViewAngle);
			newForward = Quaternion.AngleAxis(clampedAngle, right) * forwardFlattened;

			if (Restricted)
			{
				// Make forward relative so we can clamp properly
				Vector3 dirRestrictionClamped = new Vector3(restrictionDirection.x, 0, restrictionDirection.z);
				// The restriction direction is turned by the yaw between its flattened form and
				// the camera's, so the vertical cone follows the player's heading and keeps its
				// own pitch.
				Vector3 dirRestrictionVertical = Quaternion.AngleAxis(
					Vector3.SignedAngle(dirRestrictionClamped, forwardFlattened, Vector3.up),
					Vector3.up) * restrictionDirection;

				float verticalRelative = Vector3.SignedAngle(dirRestrictionVertical, newForward, right);
				float halfVertical = restrictionVertical / 2;
				newForward = Quaternion.AngleAxis(
					Mathf.Clamp(verticalRelative, -halfVertical, halfVertical),
					right) * dirRestrictionVertical;
			}

			CameraTargetForward = newForward;
			Quaternion targetRot = Quaternion.LookRotation(CameraTargetForward, Vector3.up);
			
			return LerpRotation(localCameraTransform.rotation, targetRot);
		}

		/// <summary>
		/// This only smooths when both delayTracking and the MouseDrag setting are on; otherwise it
		/// snaps to the target.
		/// </summary>
		private Quaternion LerpRotation(Quaternion from, Quaternion to)
		{
			if (!delayTracking || !settings.MouseDrag)
			{
				return to;
			}

			// The gap is scaled to 0..1 of a half turn, then by trackingStrength: a 36 degree gap
			// with strength 5 gives 1, so the eased factor is full.
			float delta = Quaternion.Angle(from, to) / 180f * trackingStrength;
			// The floor of minMove times deltaTime keeps small gaps from stalling short of the
			// target.
			float factor = Mathf.Max(
				DOVirtual.EasedValue(0, 1, delta, ease),
				minMove * Time.deltaTime);
			return Quaternion.Slerp(from, to, factor);
		}

		/// <summary>
		/// When the restriction is turned off, the old direction and widths are kept but ignored.
		/// </summary>
		public void Restrict(bool shouldRestrict, Vector3 forward, float horizontal = 0, float vertical = 0)
		{
			// allow player to look around
			Restricted = shouldRestrict;
			// keep track of how much player can rotate
			if (Restricted)
			{
				restrictionDirection = forward;
				restrictionHorizontal = horizontal;
				restrictionVertical = vertical;
			}
		}

		public void SetRotation(Quaternion targetRotation)
		{
			Vector3 look = targetRotation * Vector3.forward;

			Transform bodyTransform = playerBody.transform;
			Vector3 forward = bodyTransform.forward;
			// Only the yaw from the body forward to look is kept, and it is applied to the body
			// forward.
			Vector3 newForward = Quaternion.AngleAxis(
				global::Forgotten.Math.GetAngleY(forward, look), Vector3.up) * forward;

			// rotate player just via Y axis (yawing)
			bodyTransform.localRotation = Quaternion.LookRotation(newForward, Vector3.up);

			ResetTargetRotationVectors();
		}

		// Used in forced cutscenes so we can set player position to something
		// even if preferences/inputs typically don't allow it
		public void SetRotationHard(Quaternion rotation)
		{
			Quaternion cacheLocal = transform.localRotation;
			playerBody.transform.rotation = rotation;
			transform.localRotation = cacheLocal;
			ResetTargetRotationVectors();
		}

		public void SetTargetDirection(Vector3 cameraForward, Vector3 playerForward)
		{
			CameraTargetForward = cameraForward;
			PlayerTargetForward = playerForward;
		}
	}
}
