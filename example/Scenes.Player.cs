/*
 * Builds the player rig and the shared assets it reads: a settings asset created once per run, and
 * input assets cached per player reference and action. PlayerRig lays down a floor and registers a
 * PlayerInputInitializer that points at "ref_PlayerInput" before making any PlayerInput call,
 * because PlayerInput finds that initializer to learn which reference to use. It then builds the
 * body, a child camera with look, two more cameras and the zoom, all wired by field name.
 */
using System.Collections.Generic;
using Cinemachine;
using Forgotten;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Experimental;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Static, so the asset outlives each scene build within one run; PlayerSettings creates it
        /// on first read.
        /// </summary>
        private static PlayerSettingsSo playerSettings;

        /// <summary>The one player-settings asset the menu and the game scenes share, loaded on first use in a run.</summary>
        public static PlayerSettingsSo PlayerSettings => playerSettings ??= EngineHost.CreateAsset<PlayerSettingsSo>("PlayerSettings",
            ("mouseSensitivityKey", "MouseSensitivity"), ("defaultMouseSensitivity", 45f),
            ("joystickSensitivityKey", "JoystickSensitivity"), ("defaultJoystickSensitivity", 45f), ("mouseDragKey", "MouseDrag"));

        /// <summary>A floor and the player rig: body, camera, look, zoom and the input assets of "ref_PlayerInput".</summary>
        public static PlayerController PlayerRig()
        {
            // Centred at y = -0.5 with height 1, the floor's top face lies at y = 0 and covers 40
            // by 40.
            var floor = new GameObject("Floor");
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            floor.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);

            // The initializer must be set before the PlayerInput calls below, which look it up to
            // key their cache.
            var reference = EngineHost.CreateAsset<PlayerReferenceAsset>("ref_PlayerInput");
            var initializer = new GameObject("Player Input").AddComponent<PlayerInputInitializer>();
            EngineHost.SetField(initializer, "player", reference);
            // Reading the property creates the settings asset if this is the run's first use.
            var settings = PlayerSettings;

            var body = new GameObject("Player");
            body.transform.position = new Vector3(0f, 1f, 0f);
            body.AddComponent<CharacterController>();
            var player = body.AddComponent<PlayerController>();
            EngineHost.SetField(player, "horizontalInput", PlayerInput("MoveHorizontal"));
            EngineHost.SetField(player, "verticalInput", PlayerInput("MoveVertical"));
            EngineHost.SetField(player, "sprintInput", PlayerInput("Sprint"));
            // Sprinting doubles the move speed.
            EngineHost.SetField(player, "sprintSpeedMultiplier", 2f);
            EngineHost.SetField(player, "groundMovementEvent", new UnityEvent());

            var head = new GameObject("Main Camera");
            head.transform.SetParent(body.transform, false);
            // With the body at y = 1, the eyes sit at a world height of 1.7.
            head.transform.localPosition = new Vector3(0f, 0.7f, 0f);
            head.AddComponent<Camera>();
            var look = head.AddComponent<PlayerLook>();
            EngineHost.SetField(look, "settings", settings);
            EngineHost.SetField(look, "playerBody", player);
            EngineHost.SetField(look, "delayTracking", true);
            EngineHost.SetField(look, "horizontalLookInput", PlayerInput("LookHorizontal"));
            EngineHost.SetField(look, "verticalLookInput", PlayerInput("LookVertical"));

            // Both extra cameras ride on the head: the virtual camera at a 60° field of view, the
            // one for held objects at 50°.
            var vCam = new GameObject("CM Player Camera").AddComponent<CinemachineVirtualCamera>();
            vCam.transform.SetParent(head.transform, false);
            vCam.m_Lens.FieldOfView = 60f;
            var pickupableCam = new GameObject("Pickupable Camera").AddComponent<Camera>();
            pickupableCam.transform.SetParent(head.transform, false);
            pickupableCam.fieldOfView = 50f;
            // An object with a child Volume, handed to the zoom as zoomVignetteCanvas.
            var vignette = new GameObject("Zoom Vignette");
            new GameObject("Vignette Volume").AddComponent<Volume>().transform.SetParent(vignette.transform, false);
            var zoom = body.AddComponent<PlayerZoom>();
            EngineHost.SetField(zoom, "vCam", vCam);
            EngineHost.SetField(zoom, "pickupableCam", pickupableCam);
            EngineHost.SetField(zoom, "playerReference", reference);
            EngineHost.SetField(zoom, "playerController", player);
            EngineHost.SetField(zoom, "zoomVignetteCanvas", vignette);
            return player;
        }

        /// <summary>The input assets of this run, one per action of each scene build's player reference.</summary>
        private static readonly Dictionary<(PlayerReferenceAsset, string), InputSo> inputs = new Dictionary<(PlayerReferenceAsset, string), InputSo>();

        /// <summary>The one input asset of that action for the scene's player ("ref_PlayerInput"), shared by every user as the asset file is.</summary>
        public static InputSo PlayerInput(string action)
        {
            // Finds the scene's initializer on each call. Keying by reference means a scene build
            // with a new reference asset gets new inputs, while repeat calls in one build, such as
            // "LookHorizontal" from PlayerRig and again from Phase1PlayerParts, return the same
            // asset.
            var reference = EngineHost.GetField<PlayerReferenceAsset>(Object.FindObjectOfType<PlayerInputInitializer>(), "player");
            // On a cache miss the asset is created as "input_" plus the action name and stored.
            if (!inputs.TryGetValue((reference, action), out var input))
                inputs[(reference, action)] = input = EngineHost.CreateAsset<InputSo>("input_" + action, ("action", action), ("playerReference", reference));
            return input;
        }
    }
}
