/*
 * Builds the player's interaction setup and interactable boxes. InteractionRig tags the player and
 * camera and adds the prompt and cursor dot. It also adds a child of the camera that holds a 5 m
 * trigger sphere and casts the focus rays. It then builds proximity-dot templates and a lamp
 * through Interactable. Interactable makes a grey box whose interaction toggles its own Light
 * through an OnOffInteraction, and MusicBox reuses it with extra highlight components.
 */
using System.Collections.Generic;
using Forgotten;
using Melvilia.Forgotten;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The player's interaction (focus ray, interact key, range trigger), its prompt, crosshair dot and proximity dots, and a lamp 4 m ahead to use.</summary>
        public static Interactable InteractionRig(PlayerController player)
        {
            // Camera.main finds its camera by the MainCamera tag set just below.
            player.gameObject.tag = "Player";
            // The player needs a child named "Main Camera"; otherwise head is null and the tag
            // assignment throws.
            var head = player.transform.Find("Main Camera");
            head.gameObject.tag = "MainCamera";

            var canvas = UIObject("Interaction UI");
            canvas.AddComponent<Canvas>();
            var prompt = UIObject("Interaction Prompt", canvas.transform);
            // The prompt starts transparent and inactive; its handler fades it over 0.2 s.
            prompt.AddComponent<TextMeshProUGUI>().alpha = 0f;
            prompt.AddComponent<InteractionCanvasHandler>().fadeTime = 0.2f;
            prompt.SetActive(false);
            var cursor = UIObject("Cursor Dot", canvas.transform);
            cursor.tag = "Cursor";
            var cursorHandler = cursor.AddComponent<PlayerCursorHandler>();
            EngineHost.SetField(cursorHandler, "canvas", cursor.AddComponent<CanvasGroup>());
            EngineHost.SetField(cursorHandler, "fadeParams", new Melvilia.Forgotten.TweenParams { duration = 0.2f });

            // Parented without keeping world position, so it sits at the camera and turns with it.
            var interaction = new GameObject("Interaction");
            interaction.transform.SetParent(head, false);
            // A trigger only reports contacts when one side has a Rigidbody; kinematic keeps
            // physics from moving it. The 5 m radius matches the rays' MaxDistance.
            interaction.AddComponent<SphereCollider>().isTrigger = true;
            interaction.GetComponent<SphereCollider>().radius = 5f;
            interaction.AddComponent<Rigidbody>().isKinematic = true;
            var focus = interaction.AddComponent<InteractionFocus>();
            var settings = new RaycastSettings { MaxDistance = 5f };
            var rayCaster = new CompositeRayCaster();
            EngineHost.SetField(rayCaster, "pointCaster", new PointRayCaster());
            EngineHost.SetField(rayCaster, "sphereCaster", new SphereRayCaster());
            EngineHost.SetField(focus, "rayCastSettings", settings);
            EngineHost.SetField(focus, "rayCaster", rayCaster);
            EngineHost.SetField(focus, "head", head);
            EngineHost.SetField(focus, "logFocusChanges", true);
            EngineHost.SetField(focus, "useProximityDot", true);
            focus.OnFocus = new UnityEvent();
            focus.OnUnfocus = new UnityEvent();
            var interactor = interaction.AddComponent<Interactor>();
            // The same Interact input also closes an open document in LetterDisplay's display.
            EngineHost.SetField(interactor, "interactAction", PlayerInput("Interact"));
            EngineHost.SetField(interactor, "logInteractions", true);
            EngineHost.SetField(interactor, "interactFailEvent", new UnityEvent());

            var dots = new GameObject("Proximity Dots").AddComponent<ProximityDotCanvas>();
            // Dot templates sit under this inactive object. Each dot starts fully transparent, and
            // its Animator has an int ProximityDotType parameter and one looping state.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var dot = UIObject("Proximity Dot", prefabs.transform);
            var dotImage = dot.AddComponent<ProximityDotImage>();
            var image = UIObject("Dot", dot.transform).AddComponent<Image>();
            image.color = new Color(1f, 1f, 1f, 0f);
            EngineHost.SetField(dotImage, "dotImage", image);
            var dotAnimator = dot.AddComponent<Animator>();
            dotAnimator.runtimeAnimatorController = new EngineHost.AnimatorController("Proximity Dot").Int("ProximityDotType").State("Dot", 1f, loop: true);
            EngineHost.SetField(dotImage, "dotAnimator", dotAnimator);
            EngineHost.SetField(dots, "interactionFocus", focus);
            EngineHost.SetField(dots, "dotImagesParent", UIObject("Dot Images", canvas.transform).transform);
            EngineHost.SetField(dots, "dotImagePrefab", dotImage);
            // The default raycast layers are given as the layers that block a dot's visibility.
            EngineHost.SetField(dots, "visibilityBlockingLayers", (LayerMask)Physics.DefaultRaycastLayers);

            // The lamp sits 4 m along +Z at height 1.7, and its sound plays on each interact.
            var lamp = Interactable("Lamp", new Vector3(0f, 1.7f, 4f), "Switch the lamp");
            var sound = lamp.gameObject.AddComponent<InteractAudio>();
            sound.eventRef = "event:/SFX/Lamp Switch";
            lamp.interactEvent.AddListener(sound.PlayAudioEvent);
            return lamp;
        }

        /// <summary>A music box 3 m left of the row behind the start, at (3, 1.7, -7), lit four ways at once while focused: its
        /// colour, its Outline, its label's colour (alpha 0.5) and its "Music Box Glow" object.</summary>
        public static Interactable MusicBox()
        {
            // Built on Interactable, so it also has the grey colour highlight and the toggling
            // light.
            var box = Interactable("Music Box", new Vector3(3f, 1.7f, -7f), "Wind the music box");
            box.gameObject.AddComponent<Outline>();
            box.gameObject.AddComponent<OutlineHighlight>();
            var label = UIObject("Music Box Label", box.transform).AddComponent<Image>();
            With(box.gameObject.AddComponent<UIColorHighlight>(), ("targetGraphic", label), ("highlightColor", new Color(1f, 1f, 1f, 0.5f)));
            With(box.gameObject.AddComponent<ObjectBasedHighlight>(), ("highlightObject", Anchor("Music Box Glow", box.transform, Vector3.zero).gameObject));
            var composite = With(box.gameObject.AddComponent<HighlightComposite>(), ("children", new List<IHighlight>()));
            return With(box, ("highlight", composite));
        }

        /// <summary>A box that lights up when looked at, shows its prompt, and switches its light on interact.</summary>
        public static Interactable Interactable(string name, Vector3 position, string prompt)
        {
            var box = new GameObject(name);
            box.transform.position = position;
            // This 0.4 m cube collider is what the focus rays and trigger sphere can meet.
            box.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
            var material = new Material(Shader.Find("Lit"));
            material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
            box.AddComponent<MeshRenderer>().material = material;
            var highlight = box.AddComponent<ColorHighlight>();
            EngineHost.SetField(highlight, "highlightColor", new Color(0.3f, 0.3f, 0.2f, 0f));
            EngineHost.SetField(highlight, "tweenParams", new Melvilia.Forgotten.TweenParams { duration = 0.2f });
            EngineHost.SetField(highlight, "ignoredRenderers", new List<Renderer>());
            var light = box.AddComponent<Light>();
            // The light starts off; OnInteract moves between the two toggle events, which switch
            // it on and off.
            light.enabled = false;
            var onOff = box.AddComponent<OnOffInteraction>();
            onOff.OnTurnOn = new UnityEvent();
            onOff.OnTurnOff = new UnityEvent();
            onOff.OnTurnOn.AddListener(() => light.enabled = true);
            onOff.OnTurnOff.AddListener(() => light.enabled = false);
            var interactable = box.AddComponent<Interactable>();
            EngineHost.SetField(interactable, "interactableText", prompt);
            // New events are assigned so the listeners here, and those added by callers such as
            // InteractionRig, have an instance to join.
            interactable.interactEvent = new UnityEvent();
            interactable.interactEvent.AddListener(onOff.OnInteract);
            interactable.onFocusEvent = new UnityEvent();
            interactable.onUnfocusEvent = new UnityEvent();
            return interactable;
        }
    }
}
