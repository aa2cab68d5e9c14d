using System.Collections.Generic;
using Forgotten;
using Melvilia.Forgotten;
using UnityEngine;
using UnityEngine.Rendering;
using EventSetTime = Forgotten.EventSystem.SetTimeAction;

namespace Example
{
    public static partial class Scenes
    {
        private static PersistorTag radioTag;

        /// <summary>Phase 1's world: the clock at six in the evening, the evening falling over 5 s (then the courtyard lights come on),
        /// a plant to water, tagged lamps and a radio that its child keeps across scene loads.</summary>
        public static void Phase1World()
        {
            var time = new GameObject("Time Manager").AddComponent<TimeManager>();
            EngineHost.SetField(time, "actualTime", 18 * 3600f);
            var clock = new GameObject("Clock").AddComponent<AnalogueClockController>();
            EngineHost.SetField(clock, "timerManager", time);
            foreach (var hand in new[] { "hourHand", "minuteHand", "secondHand" })
                EngineHost.SetField(clock, hand, Child(clock.gameObject, hand).transform);

            Evening();
            Plant();

            var kitchen = Tag("Kitchen");
            Tagged("Kitchen Lamp", kitchen);
            Tagged("Kitchen Radio", kitchen, Tag("Music"));
            Tagged("Bedroom Lamp", Tag("Bedroom"));
            new GameObject("Tag Manager").AddComponent<TagReferenceManager>();

            if (radioTag == null) radioTag = ScriptableObject.CreateInstance<PersistorTag>();
            var radio = new GameObject("Radio");
            var persistor = Child(radio, "Persistor").AddComponent<ObjectPersistor>();
            EngineHost.SetField(persistor, "target", radio.transform);
            EngineHost.SetField(persistor, "persistorTag", radioTag);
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

        private static void Evening()
        {
            var skybox = new Material(Shader.Find("Skybox/Gradient"));
            skybox.SetColor("_Top", new Color(0.4f, 0.6f, 1f));
            skybox.SetColor("_Bottom", new Color(0.8f, 0.9f, 1f));
            RenderSettings.skybox = skybox;
            RenderSettings.fogColor = new Color(0.7f, 0.8f, 0.9f);

            var ambience = new GameObject("Daytime Ambience").AddComponent<DaytimeAmbienceSwitcher>();
            void Set(string field, object value) => EngineHost.SetField(ambience, field, value);
            var sun = Lamp("Sun", 1.2f, new Color(1f, 0.95f, 0.9f));
            sun.transform.rotation = Quaternion.Euler(50, 30, 0);
            var eveningSun = Lamp("Evening Sun", 0.3f, new Color(1f, 0.5f, 0.3f));
            eveningSun.transform.rotation = Quaternion.Euler(5, 250, 0);
            eveningSun.gameObject.SetActive(false);
            var dayVolume = new GameObject("Day Volume").AddComponent<Volume>();
            var eveningVolume = new GameObject("Evening Volume").AddComponent<Volume>();
            eveningVolume.weight = 0f;
            var apartment = new GameObject("Apartment Lights").AddComponent<LightSwitchGroup>();
            apartment.lights = new[] { Lamp("Ceiling Light", 1.5f, Color.white) };
            var courtyard = new GameObject("Courtyard Lights").AddComponent<LightContainer>();
            courtyard.lightsInApartment = new[] { Lamp("Courtyard Lamp", 1f, Color.white) };
            courtyard.lightsInApartment[0].gameObject.SetActive(false);

            Set("startVolume", dayVolume);
            Set("endVolume", eveningVolume);
            Set("transitionDuration", 5f);
            Set("onStart", true);
            Set("sun", sun.gameObject);
            Set("newSun", eveningSun.transform);
            Set("additionalLights", new Light[0]);
            Set("turnUpLightsAfter", true);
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
            Set("streetBuildings", Renderer<MeshRenderer>("Street Buildings", Color.white));
            Set("courtyardBuildings", Renderer<MeshRenderer>("Courtyard Buildings", Color.white));
            Set("buildingEndColor", new Color(0.6f, 0.5f, 0.5f));
            Set("reflectionProbes", new[] { new GameObject("Reflection Probe").AddComponent<ReflectionProbe>() });
            Set("windows", new[] { Renderer<MeshRenderer>("Window", Color.gray) });
            Set("windowEmissionColor", new Color(1f, 0.8f, 0.4f));
            Set("windowEmissionIntensityMin", 1f);
            Set("windowEmissionIntensityMax", 2f);
            Set("startColor", Color.gray);
            var onFinished = new UnityEngine.Events.UnityEvent();
            onFinished.AddListener(courtyard.TurnOnLights);
            Set("OnFinished", onFinished);
        }

        private static void Plant()
        {
            var plant = new GameObject("Plant");
            var handler = plant.AddComponent<PlantHandler>();
            var pots = Child(plant, "Pots");
            var pot = Renderer<MeshRenderer>("Clay Pot", Color.red);
            pot.transform.SetParent(pots.transform);
            pot.materials = new[] { pot.sharedMaterial, new Material(Shader.Find("Soil")) };
            Child(pots, "Stone Pot").SetActive(false);
            var plants = Child(plant, "Plants");
            Child(plants, "Fern");
            Child(plants, "Cactus").SetActive(false);
            var can = new GameObject("Watering Can");
            can.AddComponent<Animator>().runtimeAnimatorController = new EngineHost.AnimatorController("Can")
                .Trigger("Tilt").State("Held", loop: true).State("Pouring", 1f).Transition("Held", "Pouring", "Tilt");
            EngineHost.SetField(handler, "pots", pots);
            EngineHost.SetField(handler, "plants", plants);
            EngineHost.SetField(handler, "waterParticles", Child(can, "Water").AddComponent<ParticleSystem>());
            EngineHost.SetField(handler, "wateringCan", can);
            EngineHost.SetField(handler, "wetSoilIndex", 1);
            EngineHost.SetField(handler, "soilLerpDuration", 1f);
            plant.AddComponent<PlantWaterFeedback>().activePlant = handler;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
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
            renderer.sharedMaterial = new Material(Shader.Find("Lit")) { color = color };
            return renderer;
        }

        private static ObjectTag Tag(string name)
        {
            var tag = ScriptableObject.CreateInstance<ObjectTag>();
            tag.name = name;
            return tag;
        }

        private static void Tagged(string name, params ObjectTag[] tags) =>
            new GameObject(name).AddComponent<TaggedObject>().objectTag = new List<ObjectTag>(tags);
    }
}
