/*
 * Exercises the first-person controller in Phase 1. It covers walking speed, falling at any frame
 * rate, look easing, pitch clamping, joystick inversion and stacked input owners. It also covers
 * attention points, teleport and its undo, saved poses and zoom. Each test starts from the scene's
 * pose after 0.2 s. Teleport and the save and load actions are created directly, wired by
 * reflection and executed outside any event sequence. Look settings come from PlayerLook's private
 * settings asset, so a test that changes them changes that asset.
 */
using EventSystem.Actions;
using Forgotten;
using Forgotten.EventSystem;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Experimental;
using Cinemachine;
using Rewired;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

namespace Tests
{
    public class PlayerTests : GameTest
    {
        private readonly PlayerController player;

        public PlayerTests()
        {
            EngineHost.LoadScene("Phase 1");
            player = Object.FindObjectOfType<PlayerController>();
            EngineHost.Run(0.2f);
        }

        /// <summary>
        /// DeltaAngle maps the 0–360 x rotation into −180–180, so looking up reads negative: 275
        /// becomes −85.
        /// </summary>
        private float Pitch => Mathf.DeltaAngle(0f, player.PlayerLook.transform.eulerAngles.x);

        [Fact]
        public void WalkingMovesAlongTheBodysForwardAtTheSetSpeed()
        {
            // Yaw 90 makes forward +x, so one second at 6 m/s must land on x alone, following the
            // body's facing.
            player.Rotate(Quaternion.Euler(0f, 90f, 0f));
            var start = player.transform.position;

            EngineHost.SetRewiredAxis("MoveVertical", 1f);
            EngineHost.Run(1f);

            var moved = player.transform.position - start;
            Assert.Equal(6f, moved.x, 1);
            Assert.Equal(0f, moved.z, 2);
            Assert.Equal(0f, moved.y, 2);
        }

        [Fact]
        public void FallingLandsOnTheFloorAtTheSameSpeedForAnyFrameRate()
        {
            player.MoveTo(new Vector3(0f, 5f, 0f));
            // The second argument is the frame step, so the same fall is sampled at 30 and at 120
            // frames per second.
            EngineHost.Run(0.3f, 1f / 30f);
            var slowFrames = player.transform.position.y;
            EngineHost.Run(1.5f, 1f / 30f);
            // After 1.8 s in all, the player rests at y = 1.
            Assert.Equal(1f, player.transform.position.y, 1);

            player.MoveTo(new Vector3(0f, 5f, 0f));
            EngineHost.Run(0.3f, 1f / 120f);
            var fastFrames = player.transform.position.y;

            Assert.InRange(slowFrames, 3.3f, 3.6f);                 // 2 m/s start plus 20 m/s² over 0.3 s
            Assert.InRange(fastFrames, slowFrames - 0.1f, slowFrames + 0.1f);
        }

        private PlayerSettingsSo Settings => EngineHost.GetField<PlayerSettingsSo>(player.PlayerLook, "settings");

        [Fact]
        public void WithMouseDragTheLookEasesTowardItsTargetAndWithoutItFollowsAtOnce()
        {
            EngineHost.SetRewiredAxis("LookHorizontal", 1f);
            EngineHost.Run(0.1f);
            EngineHost.SetRewiredAxis("LookHorizontal", 0f);
            // With drag on, the yaw lags behind that 4.5 after 0.1 s and settles near it a second
            // later.
            Assert.InRange(player.transform.eulerAngles.y, 1f, 2.5f);        // 45°/s for 0.1 s is 4.5°
            EngineHost.Run(1f);
            Assert.InRange(player.transform.eulerAngles.y, 3.5f, 4.5f);

            Settings.MouseDrag = false;
            EngineHost.SetRewiredAxis("LookHorizontal", 1f);
            EngineHost.Run(0.1f);
            // Without drag the yaw follows at once, going from about 4.5 to 9, another 4.5
            // degrees.
            Assert.Equal(9f, player.transform.eulerAngles.y, 0);
        }

        [Fact]
        public void LookKeepsPitchLevelWhileTurningClampsItAndInvertsAJoysticksY()
        {
            Settings.MouseDrag = false;
            EngineHost.SetRewiredAxis("LookHorizontal", 1f);
            EngineHost.Run(2f);
            // Two seconds at 45 degrees per second gives exactly 90 with drag off, while the pitch
            // stays level.
            Assert.Equal(90f, player.transform.eulerAngles.y, 0);
            Assert.Equal(0f, Pitch, 1);

            EngineHost.SetRewiredAxis("LookHorizontal", 0f);
            EngineHost.SetRewiredAxis("LookVertical", 1f);          // mouse: up
            EngineHost.Run(3f);
            // Three seconds of upward look would pass the limit, so the pitch stops at −85.
            Assert.Equal(-85f, Pitch, 1);

            Settings.InvertYAxis = true;
            EngineHost.SetLastActiveController(ControllerType.Joystick);
            EngineHost.SetRewiredAxis("LookVertical", 0f);
            EngineHost.SetRewiredAxis("LookVertical", 1f);          // inverted joystick: down
            EngineHost.Run(5f);
            // With InvertYAxis on a joystick, the same positive axis tilts down and clamps at +85.
            Assert.Equal(85f, Pitch, 1);
        }

        [Fact]
        public void APushedInputOwnerBlocksTheOneBelowUntilPopped()
        {
            var move = EngineHost.GetField<InputSo>(player, "verticalInput");
            var owner = new object();
            // While this owner is pushed, the player's own reading gets nothing, so the body stays
            // still.
            move.Push(owner);
            var start = player.transform.position;

            EngineHost.SetRewiredAxis("MoveVertical", 1f);
            EngineHost.Run(0.5f);
            Assert.Equal(start, player.transform.position);
            // The pushed owner reads the full axis, both directly and through the array helpers
            // GetAxis and GetAxisRaw.
            Assert.Equal(1f, move.GetAxis(owner));
            EngineHost.Step(Frame);
            Assert.Equal(1f, new[] { move }.GetAxis(owner));
            EngineHost.Step(Frame);
            Assert.Equal(1f, new[] { move }.GetAxisRaw(owner));

            move.Pop(owner);
            EngineHost.Run(0.5f);
            // Once popped, half a second at 6 m/s gives 3 m along +z, the start facing.
            Assert.Equal(3f, player.transform.position.z - start.z, 1);
        }

        [Fact]
        public void AnAttentionPointTurnsTheViewToItAndRestrictsLooking()
        {
            var point = new GameObject("Attention Point");
            point.SetActive(false);
            point.transform.position = new Vector3(10f, 1.7f, 0f);
            // Added while the object is inactive, so its position is already set when the
            // component is enabled.
            point.AddComponent<AttentionPoint>();
            point.SetActive(true);

            EngineHost.Run(3f);

            // The point lies due +x at eye height, which is yaw 90. The view only has to come
            // within 25 degrees of it.
            Assert.InRange(player.transform.eulerAngles.y, 90f - 25f, 90f);    // within the quit angle
            Assert.True(player.PlayerLook.Restricted);
        }

        [Fact]
        public void TeleportFacesTheGivenRotation()
        {
            var destination = new GameObject("Destination").transform;
            destination.SetPositionAndRotation(new Vector3(3f, 1f, -2f), Quaternion.Euler(0f, 90f, 0f));
            // The action's private fields are filled by reflection. A frame is stepped after
            // Execute before anything is read.
            var teleport = new TeleportPlayer();
            EngineHost.SetField(teleport, "player", player);
            EngineHost.SetField(teleport, "destination", destination);

            teleport.Execute();
            EngineHost.Step(Frame);

            Assert.Equal(3f, player.transform.position.x, 3);
            Assert.Equal(-2f, player.transform.position.z, 3);
            // Yaw 90 makes forward +x, so forward.x is 1.
            Assert.Equal(1f, player.transform.forward.x, 3);
        }

        [Fact]
        public void UndoingATeleportFacesWhereThePlayerLookedBefore()
        {
            player.Rotate(Quaternion.Euler(0f, 60f, 0f));
            var teleport = new TeleportPlayer();
            EngineHost.SetField(teleport, "player", player);
            // A new transform at the origin with identity rotation is the destination, so Undo
            // must bring back the earlier 60 degree yaw.
            EngineHost.SetField(teleport, "destination", new GameObject("Destination").transform);

            teleport.Execute();
            EngineHost.Step(Frame);
            teleport.Undo();
            EngineHost.Step(Frame);

            Assert.Equal(60f, player.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void SavedPoseIsRestored()
        {
            var pose = ScriptableObject.CreateInstance<PersistentPlayerTransformSo>();
            var save = new SavePlayerTransformAction();
            var load = new LoadPlayerTransformAction();
            EngineHost.SetField(save, "player", player);
            EngineHost.SetField(save, "target", pose);
            EngineHost.SetField(load, "player", player);
            EngineHost.SetField(load, "source", pose);
            // Yaw −90 faces −x, which the forward.x check looks for after loading.
            player.MoveTo(new Vector3(2f, 1f, 2f), Quaternion.Euler(0f, -90f, 0f));
            save.Execute();

            // The pose is changed before loading, so the assertions prove that the load restored
            // it.
            player.MoveTo(Vector3.zero, Quaternion.identity);
            load.Execute();
            EngineHost.Run(0.2f);

            Assert.Equal(2f, player.transform.position.x, 2);
            Assert.Equal(-1f, player.transform.forward.x, 3);
        }

        [Fact]
        public void ZoomRestoresBothFieldsOfView()
        {
            var vCam = Object.FindObjectOfType<CinemachineVirtualCamera>();
            var pickupable = Find<Camera>("Pickupable Camera");
            var vignette = Find<Volume>("Vignette Volume");

            EngineHost.SetRewiredButton("Zoom", true);
            EngineHost.Run(1f);
            // Holding Zoom for 1 s narrows both the virtual and the pickupable camera to 40 and
            // brings the vignette to full weight.
            Assert.Equal(40f, vCam.m_Lens.FieldOfView, 3);
            Assert.Equal(40f, pickupable.fieldOfView, 3);
            Assert.Equal(1f, vignette.weight, 3);

            EngineHost.SetRewiredButton("Zoom", false);
            EngineHost.Run(1f);
            // Release restores each camera's own width, 60 and 50. Because they differ, one shared
            // value would fail one check. The vignette volume ends deactivated.
            Assert.Equal(60f, vCam.m_Lens.FieldOfView, 3);
            Assert.Equal(50f, pickupable.fieldOfView, 3);
            Assert.False(vignette.gameObject.activeInHierarchy);
        }
    }
}
