/*
 * Drives Phase 1 objects and checks their visible results: the clock and its hands, the daytime
 * ambience, watering, tag groups, persisted objects and plant interactivity. Most tests load the
 * scene and step one frame, set private fields with SetField and call a public method. Outcomes
 * are measured after stretches of simulated time chosen just around the expected durations.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Forgotten;
using Melvilia.Forgotten;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldTests : GameTest
    {
        /// <summary>
        /// Looks the TimeManager up again on each access.
        /// </summary>
        private static TimeManager Clock => Find<TimeManager>("Time Manager");

        private static void LoadPhase1()
        {
            EngineHost.LoadScene("Phase 1");
            EngineHost.Step(Frame);
        }

        [Fact]
        public void SettingTheTimeMovesTheClockOverItsTransitionAndUndoReturnsIt()
        {
            LoadPhase1();
            var start = Clock.ActualTime;
            // 20:30:00 is 20.5 × 3600 = 73800 s. Midway through the 2 s transition the time must
            // lie between start and target, with a minute's margin on each side.
            var action = Scenes.SetTime(Clock, 20, 30, 0, 2f);

            action.Execute();
            EngineHost.Run(1f);
            Assert.InRange(Clock.ActualTime, start + 60f, 20.5f * 3600f - 60f);
            // Just past 2 s the target is reached, and from then on the clock advances one second
            // per real second.
            EngineHost.Run(1.05f);
            Assert.Equal(20.5f * 3600f, Clock.ActualTime, 1);
            EngineHost.Run(1f);
            Assert.Equal(20.5f * 3600f + 1f, Clock.ActualTime, 1);

            // Undo returns to the starting time over the same 2 s.
            action.Undo();
            EngineHost.Run(2.05f);
            Assert.Equal(start, Clock.ActualTime, 1);
        }

        [Fact]
        public void ClockHandsPointAtTheTime()
        {
            LoadPhase1();
            var action = new Forgotten.SetTimeAction();
            EngineHost.SetField(action, "timeManager", Clock);
            EngineHost.SetField(action, "target", new TimeOfDay { Hour = 15, Minute = 15, Second = 30 });
            action.Execute();
            // Step(0f) applies the new time without letting it advance.
            EngineHost.Step(0f);

            float Angle(string hand) => Find<Transform>(hand).localRotation.eulerAngles.z;
            // At 15:15:30 the expected angles are: hour hand 3 × 30 + 15.5 × 0.5 = 97.75°, minute
            // hand 15.5 × 6 = 93°, second hand 30 × 6 = 180°.
            Assert.Equal(97.75f, Angle("hourHand"), 2);
            Assert.Equal(93f, Angle("minuteHand"), 2);
            Assert.Equal(180f, Angle("secondHand"), 2);
        }

        [Fact]
        public void AmbienceEndsSunLampsAndWindowsAtTheirTargetsAndFiresOnFinished()
        {
            LoadPhase1();
            Assert.False(Find<Light>("Courtyard Lamp").gameObject.activeSelf);

            // By 5.1 s the ambience change has finished.
            EngineHost.Run(5.1f);

            Assert.Equal(Find<Light>("Evening Sun").color, Find<Light>("Sun").color);
            Assert.Equal(2f, Find<Light>("Street Lamp").intensity);
            var window = Find<MeshRenderer>("Window").material;
            var glow = EngineHost.GetField<Color>(Find<DaytimeAmbienceSwitcher>("Daytime Ambience"), "windowEmissionColor");
            Assert.Equal(glow, window.GetColor("_Color"));
            // The emission must be the glow colour scaled by a single factor, read from the red
            // channel and required to lie between 1 and 2.
            var brightness = window.GetColor("_EmissionColor").r / glow.r;
            Assert.InRange(brightness, 1f, 2f);
            Assert.Equal(glow * brightness, window.GetColor("_EmissionColor"));
            Assert.True(Find<Light>("Courtyard Lamp").gameObject.activeSelf);   // OnFinished turned the courtyard lights on

            var ambience = Find<DaytimeAmbienceSwitcher>("Daytime Ambience");
            var courtyard = Find<MeshRenderer>("Courtyard Buildings").material;
            EngineHost.SetField(ambience, "streetBuildings", null);
            courtyard.color = Color.red;
            ambience.ChangeTimeOfDay();                 // only the courtyard's renderer: it blends from its own colour
            Assert.Equal(Color.red, courtyard.color);
        }

        [Fact]
        public void WateringTiltsTheCanThenPoursAndFadesInTheSoil()
        {
            LoadPhase1();
            var soil = Find<MeshRenderer>("Clay Pot");
            var water = Find<ParticleSystem>("Water");
            Assert.Null(GameObject.Find("Stone Pot"));     // the inactive pot and plant variants are gone
            Assert.Null(GameObject.Find("Cactus"));

            // One frame after WaterPlant the can is in its Pouring state. At 0.4 s no water flows
            // yet and the soil overlay is fully transparent.
            Find<PlantWaterFeedback>("Plant").WaterPlant();
            EngineHost.Step(Frame);
            Assert.True(Find<Animator>("Watering Can").GetCurrentAnimatorStateInfo(0).IsName("Pouring"));
            EngineHost.Run(0.4f);
            Assert.False(water.isPlaying);
            Assert.Equal(0f, soil.materials[1].GetFloat("_Opacity"));

            // By 1.0 s water flows and the overlay is partly faded in. By 1.6 s it is fully
            // opaque, and only the second material has _Opacity.
            EngineHost.Run(0.6f);
            Assert.True(water.isPlaying);
            Assert.InRange(soil.materials[1].GetFloat("_Opacity"), 0.3f, 0.7f);
            EngineHost.Run(0.6f);
            Assert.Equal(1f, soil.materials[1].GetFloat("_Opacity"));
            Assert.False(soil.materials[0].HasProperty("_Opacity"));
        }

        [Fact]
        public void TagGroupSwitchesTheObjectsWithAnIncludedTagAndNoExcludedOne()
        {
            LoadPhase1();
            // Returns the tag at the given position in an object's tag list.
            ObjectTag TagOf(string name, int index = 0) => Find<TaggedObject>(name).objectTag.ElementAt(index);
            var kitchen = TagOf("Kitchen Lamp");
            var music = TagOf("Kitchen Radio", 1);
            bool Active(string name) => Find<TaggedObject>(name).gameObject.activeSelf;

            // Builds a new SetTagActiveAction for each call against the scene's tag manager, then
            // runs it.
            void Switch(bool active, IEnumerable<ObjectTag> include, IEnumerable<ObjectTag> exclude)
            {
                var action = new SetTagActiveAction();
                EngineHost.SetField(action, "tagReferenceManager", Find<TagReferenceManager>("Tag Manager"));
                EngineHost.SetField(action, "tagSelector", new TagSelector { IncludeTags = include, ExcludeTags = exclude });
                EngineHost.SetField(action, "setToActive", active);
                action.Execute();
            }

            // Includes kitchen but excludes music: the kitchen lamp turns off, the radio stays on
            // and the bedroom lamp is untouched.
            Switch(false, new[] { kitchen }, new[] { music });
            Assert.Equal((false, true, true), (Active("Kitchen Lamp"), Active("Kitchen Radio"), Active("Bedroom Lamp")));

            Switch(false, new ObjectTag[0], new[] { kitchen });     // no include tags: all but the excluded
            Assert.Equal((false, true, false), (Active("Kitchen Lamp"), Active("Kitchen Radio"), Active("Bedroom Lamp")));

            Switch(true, new[] { kitchen }, new ObjectTag[0]);     // inactive objects are found too
            Assert.True(Active("Kitchen Lamp"));
        }

        [Fact]
        public void PersistedObjectSurvivesASceneLoadAndItsDuplicateDoesNot()
        {
            LoadPhase1();
            var radio = Find<Transform>("Radio");

            // Loading Phase 1 again keeps the first Radio instance as the only one, inactive
            // objects included, with a single ObjectPersistor.
            LoadPhase1();
            Assert.Equal(new[] { radio }, Object.FindObjectsOfType<Transform>(true).Where(t => t.name == "Radio"));
            Assert.Single(Object.FindObjectsOfType<ObjectPersistor>(true));
        }

        [Fact]
        public void PlantsBecomeInteractableOnlyWhileTheCanHoldsWater()
        {
            LoadPhase1();
            // Two plants with Water interactions start disabled. The toggle reads the empty flag
            // from a BankBool asset and is set to the first day.
            var plants = new[] { Scenes.Interactable("Fern Pot", new Vector3(8f, 1f, 8f), "Water"), Scenes.Interactable("Cactus Pot", new Vector3(9f, 1f, 8f), "Water") };
            foreach (var plant in plants) plant.enabled = false;
            var empty = EngineHost.CreateAsset<Forgotten.DataBankSystem.BankBool>("Watering Can Empty");
            empty.Value = true;
            var toggle = new GameObject("Plant Toggle").AddComponent<ToggleInteractionPlants>();
            EngineHost.SetField(toggle, "wateringcanEmpty", empty);
            EngineHost.SetField(toggle, "firstDay", true);
            toggle.plants = plants.Select(p => p.gameObject).ToArray();
            EngineHost.Step(Frame);

            // While the can is empty, MakePlantsInteractable leaves the plants disabled. Once it
            // holds water they are enabled, and MakePlantsUninteractable disables them again.
            toggle.MakePlantsInteractable();
            Assert.All(plants, p => Assert.False(p.enabled));

            empty.Value = false;
            toggle.MakePlantsInteractable();
            Assert.All(plants, p => Assert.True(p.enabled));

            empty.Value = true;
            toggle.MakePlantsUninteractable();
            Assert.All(plants, p => Assert.False(p.enabled));
        }
    }
}
