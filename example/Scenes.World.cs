/*
 * Builds Phase 1's world from new game objects whose serialized fields are set by name through
 * EngineHost.SetField or With. Phase1World sets up the time manager and clock, the evening and
 * morning ambience switchers bound to keys, tagged lamps, and a radio with a persistor, then calls
 * LayerFade, SceneScripts (given the fern wiggler that Plant returns) and WorldEvents. Morning
 * must run after Evening: it reads Evening's fields and looks up the LightContainer that Evening
 * creates. The radio tag is static and shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EventSystem.Actions;
using Forgotten;
using Forgotten.DataBankSystem;
using Melvilia.Forgotten;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using EventSetTime = Forgotten.EventSystem.SetTimeAction;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Created on the first Phase1World call and reused afterwards, so every radio persistor
        /// built here shares one tag instance.
        /// </summary>
        private static PersistorTag radioTag;

        /// <summary>Phase 1's world: the clock at six in the evening, the evening falling over 5 s (then the courtyard lights come on),
        /// keys Z (morning) and X (evening) setting the time and its light, a plant to water, tagged lamps (C switches them off but
        /// the radio), a radio that its child keeps across scene loads, a layer fade, the small scene scripts and the world's events.</summary>
        public static void Phase1World()
        {
            var time = new GameObject("Time Manager").AddComponent<TimeManager>();
            // 18 * 3600 = 64800, the number of seconds in 18 hours.
            EngineHost.SetField(time, "actualTime", 18 * 3600f);
            var clock = new GameObject("Clock").AddComponent<AnalogueClockController>();
            EngineHost.SetField(clock, "timerManager", time);
            // Each hand is an empty child named after its field, e.g. "hourHand", stored in the
            // field of that name.
            foreach (var hand in new[] { "hourHand", "minuteHand", "secondHand" })
                EngineHost.SetField(clock, hand, Child(clock.gameObject, hand).transform);

            // Built first because Morning(evening) copies its volumes, sun, street lamp and curve.
            var evening = Evening();
            // Morning(evening) runs once here, while the event is built, not on each press; Z sets
            // 8:00:00 over 3 s and X sets 21:00:00 over 3 s.
            KeyEvent(time.gameObject, "Morning", KeyCode.Z, SetTime(time, 8, 0, 0, 3f), Calls(Morning(evening).ChangeTimeOfDay));
            KeyEvent(time.gameObject, "Evening", KeyCode.X, SetTime(time, 21, 0, 0, 3f), Calls(evening.ChangeTimeOfDay));

            var kitchen = Tag("Kitchen");
            var music = Tag("Music");
            Tagged("Kitchen Lamp", kitchen);
            // The radio carries both Kitchen and Music; of the three tagged objects, only it has
            // Music.
            Tagged("Kitchen Radio", kitchen, music);
            Tagged("Bedroom Lamp", Tag("Bedroom"));
            var tags = new GameObject("Tag Manager").AddComponent<TagReferenceManager>();
            // With setToActive false, C deactivates the tagged objects the selector picks, and the
            // selector leaves out those tagged Music.
            KeyEvent(tags.gameObject, "Lights out", KeyCode.C, With(new SetTagActiveAction(), ("tagReferenceManager", tags),
                ("tagSelector", new TagSelector { ExcludeTags = new[] { music } }), ("setToActive", false)));

            if (radioTag == null) radioTag = ScriptableObject.CreateInstance<PersistorTag>();
            var radio = new GameObject("Radio");
            // The persistor is a child of the radio but targets the radio's own transform.
            var persistor = Child(radio, "Persistor").AddComponent<ObjectPersistor>();
            EngineHost.SetField(persistor, "target", radio.transform);
            EngineHost.SetField(persistor, "persistorTag", radioTag);

            LayerFade();
            SceneScripts(Plant());
            WorldEvents();
        }

        public static EventSetTime SetTime(TimeManager manager, int hours, int minutes, int seconds, float transitionTime)
        {
            var action = new EventSetTime();
            EngineHost.SetField(action, "timeManager", manager);
            EngineHost.SetField(action, "hours", hours);
            EngineHost.SetField(action, "minutes", minutes);
            EngineHost.SetField(action, "seconds", seconds);
            EngineHost.SetField(action, "transitionTime", transitionTime);
            return action;
        }

        private static DaytimeAmbienceSwitcher Evening()
        {
            // Sets the scene-wide skybox and fog colour before any switcher exists, so the day
            // look is in place at start.
            var skybox = new Material(Shader.Find("Skybox/Gradient"));
            skybox.SetColor("_Top", new Color(0.4f, 0.6f, 1f));
            skybox.SetColor("_Bottom", new Color(0.8f, 0.9f, 1f));
            RenderSettings.skybox = skybox;
            RenderSettings.fogColor = new Color(0.7f, 0.8f, 0.9f);

            var ambience = new GameObject("Daytime Ambience").AddComponent<DaytimeAmbienceSwitcher>();
            // Local shorthand so each serialized field below is one call.
            void Set(string field, object value) => EngineHost.SetField(ambience, field, value);
            var sun = Lamp("Sun", 1.2f, new Color(1f, 0.95f, 0.9f));
            sun.transform.rotation = Quaternion.Euler(50, 30, 0);
            var eveningSun = Lamp("Evening Sun", 0.3f, new Color(1f, 0.5f, 0.3f));
            eveningSun.transform.rotation = Quaternion.Euler(5, 250, 0);
            // The evening sun starts inactive and is only handed to the switcher as newSun.
            eveningSun.gameObject.SetActive(false);
            var dayVolume = new GameObject("Day Volume").AddComponent<Volume>();
            var eveningVolume = new GameObject("Evening Volume").AddComponent<Volume>();
            // Weight 0 leaves the evening volume without effect at start, so only the day volume
            // shows.
            eveningVolume.weight = 0f;
            var apartment = new GameObject("Apartment Lights").AddComponent<LightSwitchGroup>();
            apartment.lights = new[] { Lamp("Ceiling Light", 1.5f, Color.white) };
            var courtyard = new GameObject("Courtyard Lights").AddComponent<LightContainer>();
            courtyard.lightsInApartment = new[] { Lamp("Courtyard Lamp", 1f, Color.white) };
            // The courtyard lamp starts off; TurnOnLights is called when the evening finishes.
            courtyard.lightsInApartment[0].gameObject.SetActive(false);

            Set("startVolume", dayVolume);
            Set("endVolume", eveningVolume);
            Set("transitionDuration", 5f);
            Set("onStart", true);
            Set("sun", sun.gameObject);
            Set("newSun", eveningSun.transform);
            // An empty array rather than null for additionalLights, since the evening turns up
            // afterLights instead.
            Set("additionalLights", new Light[0]);
            Set("turnUpLightsAfter", true);
            // The street lamp is afterLights[0]; Morning reads that slot to get its Light.
            Set("afterLights", new[] { Lamp("Street Lamp", 2f, new Color(1f, 0.8f, 0.5f)).gameObject });
            Set("animationCurve", AnimationCurve.EaseInOut(0, 0, 1, 1));
            Set("lightSwitchGroups", new[] { apartment });
            Set("lightSwitchDuration", 2f);
            Set("changeEnvironmentLighting", true);
            Set("endSkyboxColor", new Color(0.9f, 0.4f, 0.3f));
            Set("endFogColour", new Color(0.3f, 0.2f, 0.3f));
            Set("fogStart", 5f);
            Set("fogEnd", 80f);
            Set("changeEnvironmentColors", true);
            Set("endSkyColor", new Color(0.5f, 0.3f, 0.4f));
            Set("endGroundColor", new Color(0.1f, 0.1f, 0.1f));
            Set("endEquatorColor", new Color(0.4f, 0.25f, 0.2f));
            // Both building renderers get plain white lit materials; buildingEndColor is their end
            // colour.
            Set("streetBuildings", Renderer<MeshRenderer>("Street Buildings", Color.white));
            Set("courtyardBuildings", Renderer<MeshRenderer>("Courtyard Buildings", Color.white));
            Set("buildingEndColor", new Color(0.6f, 0.5f, 0.5f));
            Set("reflectionProbes", new[] { new GameObject("Reflection Probe").AddComponent<ReflectionProbe>() });
            Set("windows", new[] { Renderer<MeshRenderer>("Window", Color.gray) });
            Set("windowEmissionColor", new Color(1f, 0.8f, 0.4f));
            // Window emission ranges from 1 to 2 in intensity, towards windowEmissionColor.
            Set("windowEmissionIntensityMin", 1f);
            Set("windowEmissionIntensityMax", 2f);
            Set("startColor", Color.gray);
            var onFinished = Said("[world] the evening has fallen");
            // When the evening finishes, it logs its line and then switches on the courtyard lamp.
            onFinished.AddListener(courtyard.TurnOnLights);
            Set("OnFinished", onFinished);
            return ambience;
        }

        /// <summary>The morning, run on Z: over 3 s the sun turns back to day, the street lamp dims and goes off, the
        /// evening volume gives way to the day's; at its end the courtyard lights go off.</summary>
        private static DaytimeAmbienceSwitcher Morning(DaytimeAmbienceSwitcher evening)
        {
            // Reads a serialized field of the evening switcher by name, typed as T.
            T Of<T>(string field) => EngineHost.GetField<T>(evening, field);
            var sun = Lamp("Morning Sun", 1.2f, new Color(1f, 0.95f, 0.9f));
            sun.transform.rotation = Quaternion.Euler(50, 30, 0);
            // The morning sun starts inactive and matches the day sun's rotation and colour.
            sun.gameObject.SetActive(false);
            var onFinished = Said("[world] the morning has come");
            // Requires a LightContainer in the scene, which Evening creates; the lookup happens
            // once, now.
            onFinished.AddListener(Object.FindObjectOfType<LightContainer>().TurnOffLights);
            // Start and end volumes are swapped from the evening, so the blend runs from the
            // evening volume back to the day volume, and the evening's sun object is reused as
            // sun.
            return With(new GameObject("Morning Ambience").AddComponent<DaytimeAmbienceSwitcher>(), ("startVolume", Of<Volume>("endVolume")),
                ("endVolume", Of<Volume>("startVolume")), ("transitionDuration", 3f), ("sun", Of<GameObject>("sun")), ("newSun", sun.transform),
                ("turnDownAdditionalLights", true), ("additionalLights", new[] { Of<GameObject[]>("afterLights")[0].GetComponent<Light>() }),
                ("afterLights", new GameObject[0]), ("animationCurve", Of<AnimationCurve>("animationCurve")), ("lightSwitchGroups", new LightSwitchGroup[0]),
                ("changeEnvironmentLighting", true), ("endSkyboxColor", new Color(0.6f, 0.8f, 1f)), ("endFogColour", new Color(0.7f, 0.8f, 0.9f)),
                ("OnFinished", onFinished));
        }

        /// <summary>The plant at (10, 1.7, 0), to the right: facing it, Interact waters it (the can tilts, water pours,
        /// the soil darkens) while the watering can from its spot at (6, 1.7, 2) is held, unless the can was empty when
        /// picked up (key V sets the flag, read on the next pick-up); its fern's leaves can wiggle.</summary>
        private static LeafWiggler Plant()
        {
            // Built at the origin and moved to its spot only at the end; children added here keep
            // their world position on SetParent, so the final move carries them along.
            var plant = Item<Interactable>("Plant", Vector3.zero, "Water the plant", null).gameObject;
            var handler = plant.AddComponent<PlantHandler>();
            var pots = Child(plant, "Pots");
            var pot = Renderer<MeshRenderer>("Clay Pot", Color.red);
            pot.transform.SetParent(pots.transform);
            // The soil material is added as slot 1, which is why wetSoilIndex is set to 1 below.
            pot.materials = new[] { pot.sharedMaterial, new Material(Shader.Find("Soil")) };
            // The stone pot and cactus are inactive alternatives under Pots and Plants.
            Child(pots, "Stone Pot").SetActive(false);
            var plants = Child(plant, "Plants");
            var fern = Renderer<MeshRenderer>("Fern", Color.green);
            fern.transform.SetParent(plants.transform);
            Child(plants, "Cactus").SetActive(false);
            var plantType = EngineHost.CreateAsset<ItemType>("Plant");
            var canType = EngineHost.CreateAsset<ItemType>("Watering Can");
            // The plant's Interactable is typed as the plant item type and starts disabled; the
            // can's pick-up and put-down events call the toggle's methods.
            With(plant.GetComponent<Interactable>(), ("type", plantType)).enabled = false;
            var holder = CarriedOn<Pickupable>(Spot("Can Spot", new Vector3(6f, 1.7f, 2f), canType), "Watering Can", "Pick up the watering can", canType);
            var can = holder.gameObject;
            var empty = ScriptableObject.CreateInstance<BankBool>();
            empty.name = "Phase 1_WateringCanEmpty";
            // Requires a FlagBank in the scene; the flag is added to its list under the name
            // "Phase 1_WateringCanEmpty".
            Object.FindObjectOfType<FlagBank>().Flags.Add(empty);
            var toggle = With(can.AddComponent<ToggleInteractionPlants>(), ("wateringcanEmpty", empty), ("firstDay", true));
            toggle.plants = new[] { plant };
            // Lets the held can interact with items of the plant type only.
            With(holder, ("canInteractWith", new List<ItemType> { plantType }));
            EngineHost.GetField<UnityEvent>(holder, "pickupEvent").AddListener(toggle.MakePlantsInteractable);
            EngineHost.GetField<UnityEvent>(holder, "putDownEvent").AddListener(toggle.MakePlantsUninteractable);
            // V sets the can's empty flag and logs a line.
            KeyEvent(can, "Empty the can", KeyCode.V, SetFlag(empty), Log("The watering can is empty."));
            // The trigger Tilt moves the looping Held state to Pouring, which lasts 1 s.
            can.AddComponent<Animator>().runtimeAnimatorController = new EngineHost.AnimatorController("Can")
                .Trigger("Tilt").State("Held", loop: true).State("Pouring", 1f).Transition("Held", "Pouring", "Tilt");
            EngineHost.SetField(handler, "pots", pots);
            EngineHost.SetField(handler, "plants", plants);
            // The water particles are a child of the can, so they move with it.
            EngineHost.SetField(handler, "waterParticles", Child(can, "Water").AddComponent<ParticleSystem>());
            EngineHost.SetField(handler, "wateringCan", can);
            EngineHost.SetField(handler, "wetSoilIndex", 1);
            EngineHost.SetField(handler, "soilLerpDuration", 1f);
            var feedback = plant.AddComponent<PlantWaterFeedback>();
            feedback.activePlant = handler;
            // Each Interact on the plant calls the feedback's WaterPlant, and the feedback holds
            // the handler through activePlant.
            plant.GetComponent<Interactable>().interactEvent.AddListener(feedback.WaterPlant);
            plant.transform.position = new Vector3(10f, 1.7f, 0f);
            // The wiggler works on the Plants group and the fern mesh, with a 0.1 s lerp, and is
            // returned for the gust key in SceneScripts.
            return With(plant.AddComponent<LeafWiggler>(), ("plant", plants), ("lerpDuration", 0.1f), ("meshes", new[] { fern }));
        }

        /// <summary>On key 4 the old chair at (12, 0.5, 6) fades into a new one: each drawn by its layer camera into a texture
        /// that a raw image fades out or in over 2 s (the fade canvas is up only meanwhile).</summary>
        private static void LayerFade()
        {
            var canvas = Hidden("Fade Canvas", null).transform;
            // The hidden object is turned into a Canvas so the two raw images below can draw on
            // it.
            canvas.gameObject.AddComponent<Canvas>();
            RawImage Image(string name)
            {
                var image = UIObject(name, canvas).AddComponent<RawImage>();
                // Both images start disabled.
                image.enabled = false;
                return image;
            }
            object LayerCamera(string name, int layer)
            {
                var camera = new GameObject(name).AddComponent<Camera>();
                // Each layer camera renders into its own 256 by 256 texture with a 16-bit depth
                // buffer.
                camera.targetTexture = new RenderTexture(256, 256, 16, RenderTextureFormat.Default);
                // LayerCamera is a non-public nested type, so it is found by reflection and
                // created with Activator before its fields are set by name.
                var type = typeof(RendererFadeController).GetNestedType("LayerCamera", BindingFlags.NonPublic);
                return With(Activator.CreateInstance(type), ("camera", camera), ("layer", layer));
            }
            var oldChair = Renderer<MeshRenderer>("Old Chair", Color.gray).gameObject;
            var newChair = Renderer<MeshRenderer>("New Chair", Color.white).gameObject;
            // The chained assignment puts both chairs at the same point, and only the old one
            // starts active.
            oldChair.transform.position = newChair.transform.position = new Vector3(12f, 0.5f, 6f);
            newChair.SetActive(false);
            var fade = With(new GameObject("Room Fade").AddComponent<RenderFadeOver>(), ("fadeOutObjects", new List<GameObject> { oldChair }),
                ("fadeInObjects", new List<GameObject> { newChair }), ("tweenParams", new TweenParams { duration = 2f }));
            // Layer 20 feeds the fade-out camera and layer 21 the fade-in camera; the fade canvas
            // is the object listed in enableDuringFade.
            var controller = With(new GameObject("Renderer Fade").AddComponent<RendererFadeController>(),
                ("fadeOutCamera", LayerCamera("Fade Out Camera", 20)), ("fadeInCamera", LayerCamera("Fade In Camera", 21)),
                ("fadeOutImage", Image("Fade Out Image")), ("fadeInImage", Image("Fade In Image")), ("enableDuringFade", new List<GameObject> { canvas.gameObject }));
            // The lambda captures both objects, so key 4 calls StartFading on this controller with
            // this fade.
            KeyEvent(fade.gameObject, "Rearrange the room", KeyCode.Alpha4, Calls(() => controller.StartFading(fade)));
        }

        /// <summary>Small scene scripts above the zone to the right: a shuttle going to and fro between two anchors, a tracker
        /// following it and a passenger it drops 1 to 2 s in, a watcher turning to the player's view, a quote fading in;
        /// key 7 sends a gust (the fern's leaves wiggle, a leaf drifts down, the second of three postcards shows), key 8
        /// shows a ghost for 0.8 s that leaves an afterimage.</summary>
        private static void SceneScripts(LeafWiggler fern)
        {
            // Every anchor made through At has no parent and sits at the given world point.
            Transform At(string name, float x, float y, float z) => Anchor(name, null, new Vector3(x, y, z));
            var shuttle = At("Shuttle", 10f, 3f, 4f);
            // The shuttle moves between x 9 and x 12 at height 3 and z 4, with speed 2.
            With(shuttle.gameObject.AddComponent<MoveBetweenRepeatedly>(), ("a", At("Shuttle A", 9f, 3f, 4f)), ("b", At("Shuttle B", 12f, 3f, 4f)), ("speed", 2f));
            With(new GameObject("Tracker").AddComponent<PositionTracker>(), ("Target", shuttle));
            var passenger = Anchor("Passenger", shuttle, Vector3.up);
            // The event field is given a new UnityEvent here, so drop.@event is not null when the
            // Deparent listener is added on the next line.
            var drop = With(passenger.gameObject.AddComponent<InvokeWithRandomDelay>(), ("min", 1f), ("max", 2f), ("event", new UnityEvent()));
            drop.@event.AddListener(passenger.gameObject.AddComponent<Deparent>().DeparentGameObject);
            With(At("Watcher", 11f, 2f, 8f).gameObject.AddComponent<LookAtTarget>(), ("turnSpeed", 2f));

            var quote = UIObject("Quote").AddComponent<TextMeshProUGUI>();
            quote.text = "Home is where the light is.";
            // The quote is animated over 3 s, with startLerping already set.
            With(quote.gameObject.AddComponent<AnimateTextMeshPro>(), ("tmp", quote), ("lerpDuration", 3f), ("startLerping", true));

            var leaf = At("Falling Leaf", 11f, 3f, 2f).gameObject.AddComponent<LerpToTransform>();
            // The leaf moves its own transform towards a spot 3 units lower, at (11, 0, 3), and
            // logs a line on completion.
            With(leaf, ("object", leaf.transform), ("target", At("Leaf Spot", 11f, 0f, 3f)), ("onComplete", Said("[world] the leaf settles")));
            var shown = At("Postcards", 13f, 1.5f, 8f).gameObject.AddComponent<EnableOneOf>();
            var postcards = new List<GameObject>();
            // The three postcards are hidden children of the Postcards anchor, kept in order 1 to
            // 3 in the targets list.
            for (var i = 1; i <= 3; i++) postcards.Add(Hidden("Postcard " + i, shown.transform));
            // The index is a BankInteger asset with value 1.
            With(shown, ("targets", postcards), ("index", EngineHost.CreateAsset<Forgotten.DataBankSystem.BankInteger>("Postcard Index", ("value", 1))));
            // Key 7 calls the three methods in this order: leaf wiggle, leaf drift, postcard
            // enable.
            KeyEvent(fern.gameObject, "Gust", KeyCode.Alpha7, Calls(fern.WiggleLeaves, leaf.Act, shown.Enable));

            var ghost = Renderer<MeshRenderer>("Ghost", Color.white);
            ghost.transform.position = new Vector3(12f, 1f, 8f);
            var animator = ghost.gameObject.AddComponent<Animator>();
            // Appear lasts 0.1 s and blends over 0.1 s into the looping Float state.
            animator.runtimeAnimatorController = new EngineHost.AnimatorController("Ghost").State("Appear", 0.1f).State("Float", loop: true)
                .Transition("Appear", "Float", duration: 0.1f);
            With(ghost.gameObject.AddComponent<AfterimageGenerator>(), ("animator", animator), ("visibleModel", ghost.gameObject), ("timeToFade", 1f),
                ("timeBetweenAfterimages", 0.15f), ("afterimageLifetime", 0.3f));
            // The ghost is deactivated only after all its components are set up.
            ghost.gameObject.SetActive(false);
            var vanish = With(new GameObject("Ghost Vanish").AddComponent<ActionDelay>(), ("action", Enable(ghost.gameObject, false)), ("delay", 0.8f));
            // Key 8 first enables the ghost, then starts the 0.8 s delay whose action disables it
            // again.
            KeyEvent(vanish.gameObject, "Ghost", KeyCode.Alpha8, Enable(ghost.gameObject, true), vanish);
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            // The child sits under the parent's transform, and SetParent keeps its world position.
            child.transform.SetParent(parent.transform);
            return child;
        }

        private static Light Lamp(string name, float intensity, Color color)
        {
            var light = new GameObject(name).AddComponent<Light>();
            light.intensity = intensity;
            light.color = color;
            return light;
        }

        private static T Renderer<T>(string name, Color color) where T : Renderer
        {
            var renderer = new GameObject(name).AddComponent<T>();
            // Each call creates its own material from the "Lit" shader in the given colour, so
            // renderers never share one.
            renderer.sharedMaterial = new Material(Shader.Find("Lit")) { color = color };
            return renderer;
        }

        private static ObjectTag Tag(string name)
        {
            var tag = ScriptableObject.CreateInstance<ObjectTag>();
            // The name is set on the tag asset so that tags can be told apart.
            tag.name = name;
            return tag;
        }

        /// <summary>
        /// Each object gets a TaggedObject with a new list holding the given tags, in the given
        /// order.
        /// </summary>
        private static void Tagged(string name, params ObjectTag[] tags) =>
            new GameObject(name).AddComponent<TaggedObject>().objectTag = new List<ObjectTag>(tags);
    }
}
