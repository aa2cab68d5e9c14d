/*
 * Builds the phase 1 items and the inspection screen out of small boxes, each with a collider, a
 * renderer and a colour highlight, plus an interactable component. Item builds on Box, Carried
 * builds on Item, and Spot builds on Item and Logged, so every item gets its own events and a
 * printed log line. Phase1Items and InspectionCanvas look up the player rig, InteractionFocus,
 * ProximityDotCanvas and a "Cursor"-tagged object in the scene, so these must exist first. Most
 * settings are written into private fields by name, so the strings must match the components'
 * field names exactly.
 */
using System;
using System.Collections.Generic;
using Febucci.UI;
using Forgotten;
using Forgotten.DataBankSystem;
using Forgotten.EventSystem;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Experimental;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Phase 1's cup of coffee 7 m to the player's left at eye height (out of the interaction range at the start)
        /// and, 1 m beyond it, a saucer to put it down on; the player's holder (interacting with nothing while holding the
        /// cup drinks from it), the coffee dots and the photo viewer.</summary>
        public static void Phase1Items()
        {
            EngineHost.SetLayerName(8, "Pickupables");
            // Expects one InteractionFocus in the scene whose parent is the head. The holding
            // location and the photo anchors are made children of that parent, so they move and
            // turn with the head.
            var focus = Object.FindObjectOfType<InteractionFocus>();
            var head = focus.transform.parent;
            var coffee = EngineHost.CreateAsset<ItemType>("Coffee");

            var drink = new GameObject("Drink Coffee").AddComponent<ActionComponent>();
            drink.Action = Log("You sip the coffee.");
            // The counter is a BankInteger asset that starts at 3. The drink action logs a line
            // through its own ActionComponent.
            With(focus, ("coffeeDrinkCounter", EngineHost.CreateAsset<BankInteger>("Coffee Counter", ("value", 3))), ("drinkAction", drink));
            // Anchor parents the holding location without keeping world position, so (0.3, -0.3,
            // 0.6) is measured in head space: 0.3 m right, 0.3 m down and 0.6 m ahead of the eyes.
            With(focus.gameObject.AddComponent<PickupableHolder>(), ("holdingLocation", Anchor("Holding Location", head, new Vector3(0.3f, -0.3f, 0.6f))),
                ("coffeeItemType", coffee));

            // The cup carries the same coffee ItemType as the saucer and the holder's
            // coffeeItemType, which ties the three together.
            var cup = Carried<Pickupable>("Cup", new Vector3(-7f, 1.7f, 0f), "Pick up the cup", coffee);
            var animator = cup.gameObject.AddComponent<Animator>();
            // Still loops until the CoffeeTilt trigger fires and moves it to Tilt. Tilt goes back
            // to Still at exit time 1, after one full normalized play. The CoffeeCounter int
            // parameter is declared here as well.
            animator.runtimeAnimatorController = new EngineHost.AnimatorController("Coffee").Trigger("CoffeeTilt").Int("CoffeeCounter")
                .State("Still", 1f, loop: true).State("Tilt", 1.25f).Transition("Still", "Tilt", "CoffeeTilt").Transition("Tilt", "Still", exitTime: 1f);
            var sound = cup.gameObject.AddComponent<AudioSourceComponent>();
            sound.eventRef = "event:/SFX/Drink Coffee";
            // One Animator fills both the tilt and the level fields, so both roles share this
            // single controller.
            With(cup, ("coffeeTiltAnimator", animator), ("coffeeLevelAnimator", animator), ("drinkSound", sound));
            // The saucer sits at x -8, 1 m past the cup at x -7, at the same height of 1.7 m.
            Spot("Saucer", new Vector3(-8f, 1.7f, 0f), coffee);

            var dots = Object.FindObjectOfType<ProximityDotCanvas>();
            // The coffee dot is created under the same parent as the existing dot image prefab, so
            // it sits beside that prefab in the canvas hierarchy.
            var coffeeDot = UIObject("Coffee Dot", EngineHost.GetField<ProximityDotImage>(dots, "dotImagePrefab").transform.parent);
            var dotImage = UIObject("Dot", coffeeDot.transform).AddComponent<Image>();
            // The dot image starts with alpha 0, so it is invisible until something changes its
            // colour.
            dotImage.color = new Color(1f, 1f, 1f, 0f);
            // The new CoffeeNoInteractImage is handed to the dot canvas as its
            // coffeeNoInteractPrefab field.
            EngineHost.SetField(dots, "coffeeNoInteractPrefab", With(coffeeDot.AddComponent<CoffeeNoInteractImage>(), ("dotImage", dotImage)));

            var viewer = new GameObject("Photo Viewer").AddComponent<ViewableViewer>();
            // A photo is shown 0.4 m in front of the head and put away 1 m below it, with 0.4 s
            // tweens. The "Back" input leaves the viewer.
            With(viewer, ("viewPosition", Anchor("Photo View", head, new Vector3(0f, 0f, 0.4f))), ("putAwayPosition", Anchor("Photo Away", head, new Vector3(0f, -1f, 0f))),
                ("hintText", UIObject("Photo Hint").AddComponent<TextMeshProUGUI>()), ("exitActions", new[] { PlayerInput("Back") }),
                ("tweenParams", new TweenParams { duration = 0.4f }));
        }

        /// <summary>A put-down spot of that item type, with its interactable; logs what is put down on it.</summary>
        public static PutDownSpot Spot(string name, Vector3 position, ItemType type) =>
            Logged(Item<PutDownInteractable>(name, position, "Put it down", type).gameObject.AddComponent<PutDownSpot>(), name);

        /// <summary>Prints what is put down on the spot, under that name.</summary>
        private static PutDownSpot Logged(PutDownSpot spot, string name)
        {
            // Fresh events replace any existing ones, so earlier listeners on these fields are
            // dropped.
            spot.onPutDown = new UnityEvent();
            spot.onPutDownComplete = new UnityEvent();
            // spot.Content is read when the event fires, not when the listener is added, so the
            // log names whatever item was just put down.
            spot.onPutDownComplete.AddListener(() => Console.WriteLine($"[items] {spot.Content.name} put down on {name}"));
            return spot;
        }

        /// <summary>An item T to carry, of that type: its collider, no other items to use it on, its pick-up printed, shadows kept.</summary>
        public static T Carried<T>(string name, Vector3 position, string prompt, ItemType type) where T : Pickupable
        {
            // An empty canInteractWith list means the item can be used on no other item type.
            var item = With(Item<T>(name, position, prompt, type), ("canInteractWith", new List<ItemType>()),
                ("pickupEvent", Said($"[items] picked up {name}")), ("putDownEvent", new UnityEvent()));
            // The collider found here is the BoxCollider that Box added to the same GameObject.
            item.pickupableCollider = item.GetComponent<Collider>();
            // Reads the item's nested "shadows" object and turns its changeShadowsWhileHolding
            // off, so the shadows stay as they are while the item is held.
            EngineHost.SetField(EngineHost.GetField<object>(item, "shadows"), "changeShadowsWhileHolding", false);
            return item;
        }

        /// <summary>A small box with a collider, a highlight and the interactable T of that item type and prompt.</summary>
        public static T Item<T>(string name, Vector3 position, string prompt, ItemType type) where T : Interactable
        {
            // Every item box is 0.2 m on each side.
            var box = Box(name, position, 0.2f);
            var item = box.AddComponent<T>();
            With(item, ("interactableText", prompt), ("type", type));
            // Each item gets its own empty events rather than sharing instances with other items.
            item.interactEvent = new UnityEvent();
            item.onFocusEvent = new UnityEvent();
            item.onUnfocusEvent = new UnityEvent();
            return item;
        }

        /// <summary>A cube of that size with a collider, a renderer and a colour highlight.</summary>
        private static GameObject Box(string name, Vector3 position, float size)
        {
            var box = new GameObject(name);
            box.transform.position = position;
            // The collider is a cube whose side equals size, so it matches the box the item is
            // meant to be.
            box.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
            box.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Lit"));
            // The highlight tweens over 0.2 s and skips no renderers.
            With(box.AddComponent<ColorHighlight>(), ("tweenParams", new TweenParams { duration = 0.2f }), ("ignoredRenderers", new List<Renderer>()));
            return box;
        }

        /// <summary>The inspection screen: prompts, title, remarks, the scrollable overlay text, the blur, the collectible
        /// slots and the simulated cursor; the object is held 0.5 m before the eyes. "Back" ends an inspection.</summary>
        public static InspectableCanvas InspectionCanvas()
        {
            var player = Object.FindObjectOfType<PlayerController>();
            var look = player.GetComponentInChildren<PlayerLook>();
            var canvas = UIObject("Inspectable Canvas");
            canvas.AddComponent<Canvas>();
            // Off makes hidden children of the canvas, and Text makes TextMeshPro texts under it.
            // Both helpers capture the canvas created above.
            GameObject Off(string name) => Hidden(name, canvas.transform);
            TMP_Text Text(string name) => UIObject(name, canvas.transform).AddComponent<TextMeshProUGUI>();

            // The inspected object is held 0.5 m ahead of the look transform and sent 1 m below it
            // when put away.
            var position = Anchor("Inspectable Position", look.transform, new Vector3(0f, 0f, 0.5f)).gameObject.AddComponent<InspectablePosition>();
            With(position, ("deactivateTransform", Anchor("Inspectable Away", look.transform, new Vector3(0f, -1f, 0f))));
            var blur = canvas.AddComponent<Animator>();
            // The blur controller declares a "blur" bool but has only the looping Sharp state.
            blur.runtimeAnimatorController = new EngineHost.AnimatorController("Blur").Bool("blur").State("Sharp", 1f, loop: true);
            var scroll = UIObject("Overlay Scroll", canvas.transform).AddComponent<ScrollRect>();
            scroll.verticalScrollbar = UIObject("Scrollbar", scroll.transform).AddComponent<Scrollbar>();
            var remarks = Text("Remarks");
            remarks.gameObject.AddComponent<TextAnimator>();
            var cursor = Off("Simulated Cursor");
            var simulated = With(canvas.AddComponent<SimulatedMouseCursor>(), ("horizontalAction", PlayerInput("CursorHorizontal")),
                ("verticalAction", PlayerInput("CursorVertical")), ("submitAction", PlayerInput("Submit")), ("cursorImage", cursor.GetComponent<RectTransform>()));
            // Read takes the InputSo assets the player and look components already hold, so
            // inspection lists the same movement and look inputs that the player uses.
            InputSo Read(Object on, string field) => EngineHost.GetField<InputSo>(on, field);

            // Calling Collectibles here builds the collect manager together with this canvas.
            // FindWithTag expects an object tagged "Cursor" that carries a PlayerCursorHandler.
            // The cursor goes on unlocked and visible, and goes off with a default CursorState.
            return With(canvas.AddComponent<InspectableCanvas>(), ("proximityDotCanvas", Object.FindObjectOfType<ProximityDotCanvas>()),
                ("textOverlayGO", Off("Text Overlay")), ("blurAnimator", blur), ("interactionFocus", Object.FindObjectOfType<InteractionFocus>()),
                ("playerZoom", player.GetComponent<PlayerZoom>()), ("collectManager", Collectibles(canvas.transform)), ("scrollRect", scroll),
                ("playerCursor", GameObject.FindWithTag("Cursor").GetComponent<PlayerCursorHandler>()),
                ("toggleCursorOnAction", CursorAction("Inspect Cursor On", new CursorState(CursorLockMode.None, true))),
                ("toggleCursorOffAction", CursorAction("Inspect Cursor Off", new CursorState())), ("simulatedMouseCursor", simulated),
                ("backPrompt", Off("Back Prompt")), ("rotatePrompt", Off("Rotate Prompt")), ("TextOverlayPrompt", Off("Overlay Prompt")),
                ("interactPrompt", Off("Interact Prompt")), ("flipPagesPrompt", Off("Flip Pages Prompt")),
                ("backPromptText", Text("Back Prompt Text")), ("remarksText", remarks), ("titleText", Text("Title")), ("overlayText", Text("Overlay Text")),
                ("movementActions", new[] { Read(player, "horizontalInput"), Read(player, "verticalInput"), Read(look, "horizontalLookInput"), Read(look, "verticalLookInput") }),
                ("exitActions", new[] { PlayerInput("Back") }), ("rotateHorizontalAction", PlayerInput("LookHorizontal")),
                ("rotateVerticalAction", PlayerInput("LookVertical")), ("toggleTextOverlayAction", PlayerInput("ToggleTextOverlay")),
                ("scrollAction", PlayerInput("Scroll")), ("tweenParams", new TweenParams { duration = 0.5f }));
        }

        /// <summary>The collectible counter: its slots (a grey dot, white once found) are made under "Collectibles".</summary>
        private static CollectManager Collectibles(Transform canvas)
        {
            // The slot prefab is kept under a hidden parent, and the manager receives it as
            // collectUIPrefab.
            var prefabs = Hidden("Collectible Prefabs", canvas);
            var slot = UIObject("Collectible Slot", prefabs.transform);
            var prefab = With(slot.AddComponent<CollectUI>(), ("collectImage", slot.AddComponent<Image>()),
                ("notFoundSprite", new Sprite { name = "Not Found" }), ("foundSprite", new Sprite { name = "Found" }));
            // The manager sits on its own root GameObject, while its slots go under the
            // "Collectibles" UI object on the canvas.
            return With(new GameObject("Collect Manager").AddComponent<CollectManager>(), ("collectUIParent", UIObject("Collectibles", canvas)),
                ("collectUIPrefab", prefab));
        }

        /// <summary>
        /// SetParent with worldPositionStays false makes localPosition relative to the parent. With
        /// a null parent it is a world position, which Phase1Objects uses for the photo frame at
        /// (-1, 1.7, -7).
        /// </summary>
        private static Transform Anchor(string name, Transform parent, Vector3 localPosition)
        {
            var anchor = new GameObject(name).transform;
            anchor.SetParent(parent, false);
            anchor.localPosition = localPosition;
            return anchor;
        }

        /// <summary>
        /// Returns a new UnityEvent with one listener that prints the captured line each time the
        /// event is invoked.
        /// </summary>
        private static UnityEvent Said(string line)
        {
            var said = new UnityEvent();
            said.AddListener(() => Console.WriteLine(line));
            return said;
        }
    }
}
