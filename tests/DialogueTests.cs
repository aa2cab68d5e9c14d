/*
 * Drives Yarn dialogue through either the Phase 1 scene or a minimal rig whose program holds a
 * single node named Start, then checks what appears on the main and side panel lines. Main and
 * Side read the panels' full text, while typing progress is checked with EngineHost.ShownText.
 * Continue clicks the continue button and steps a frame. Extra scene objects, such as command
 * targets or an option selector, are built in the same Build call as the rig.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Chinchillada;
using Dialogue;
using Example;
using static Example.Scenes;
using Forgotten;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;
using Yarn.Unity;
using Yarn.Unity.Example;

namespace Tests
{
    public class DialogueTests : GameTest
    {
        private static string Main => Find<TMP_Text>("Main Panel Line").text;

        private static string Side => Find<TMP_Text>("Side Panel Line").text;

        /// <summary>The example's rig running one "Start" node, plus what else the scene needs.</summary>
        private static StartDialogueAction Rig(string body, Action scene = null)
        {
            // The body is wrapped in Yarn's node markers, so Rig("Hello") compiles "title:
            // Start\n---\nHello\n===" and callers pass only the node's lines, separated by
            // newlines.
            StartDialogueAction start = null;
            EngineHost.Build(() =>
            {
                start = Scenes.DialogueRig(EngineHost.YarnProgram("Test", "title: Start\n---\n" + body + "\n==="));
                scene?.Invoke();
            });
            return start;
        }

        /// <summary>
        /// The frame step lets the clicked advance take effect before the caller reads the panels.
        /// </summary>
        private static void Continue()
        {
            EngineHost.Click("Continue");
            EngineHost.Step(Frame);
        }

        [Fact]
        public void Phase1TalkTypesItsLinesInOrderTakesTheChosenBranchAndCompletes()
        {
            EngineHost.LoadScene("Phase 1");
            var line = Find<TMP_Text>("Main Panel Line");
            // With fills private fields of a fresh object: the condition watches the scene's
            // Dialogue instance, and the debug handler gets the runner plus a text to show the
            // node name.
            var done = With(new IsDialogueDoneCondition(), ("dialogueInstance", Find<DialogueInstance>("Dialogue")));
            var nodeName = new GameObject("Node Name").AddComponent<TextMeshProUGUI>();
            EngineHost.Build(() => With(new GameObject("Dialogue Debug").AddComponent<DialogDebugGUIHandler>(),
                ("runner", UnityEngine.Object.FindObjectOfType<DialogueRunner>()), ("currentNodeText", nodeName)));

            // T starts the talk. After 0.1 s only the opening of the first line is typed, and one
            // more second shows the whole line.
            Press(KeyCode.T);
            EngineHost.Run(0.1f);
            Assert.Equal("Start", nodeName.text);        // the debug display shows the node and the talk goes on
            Assert.Equal("Is", EngineHost.ShownText(line)[..2]);
            EngineHost.Run(1f);
            Assert.Equal("Is someone there?", EngineHost.ShownText(line));
            Continue();
            EngineHost.Run(3f);
            Assert.Equal("Ah, it's you. Will you stay a while?", EngineHost.ShownText(line));
            Assert.False(done.IsSatisfied());

            // Continue brings up the options, and choosing Stay runs the branch whose log command
            // appears in Logs with the "Yarn (Log):" prefix.
            Continue();
            Assert.True(EngineHost.Click("Stay"));
            EngineHost.Run(3f);
            Assert.Contains("Yarn (Log): You pull up a chair.", Logs);
            Assert.Equal("Good. The kettle is on.", EngineHost.ShownText(line));
            // The last Continue ends the talk: the done condition holds, the panel line is cleared
            // and a closing message is logged.
            Continue();
            Assert.True(done.IsSatisfied());
            Assert.Equal("", line.text);
            Assert.Contains("The room is quiet again.", Logs);
        }

        [Fact]
        public void SetCanvasMovesTheNextLineToThatPanelAndAnUnknownNameKeepsTheCurrentOne()
        {
            // setCanvas 1 sends later lines to the side panel while the main panel keeps "First".
            // The name 2 is unknown, so "Third" stays on the side panel and the failure is logged.
            Rig("First\n<<setCanvas 1>>\nSecond\n<<setCanvas 2>>\nThird").Execute();
            Assert.Equal("First", Main);
            Continue();
            Assert.Equal("First", Main);
            Assert.Equal("Second", Side);
            Continue();
            Assert.Equal("Third", Side);
            Assert.Contains(Logs, log => log.Contains("Could not find dialogue canvas with name: 2"));
        }

        [Fact]
        public void AnEmptyCanvasProfileLogsSetCanvasAndKeepsTheMainPanel()
        {
            var start = Rig("First\n<<setCanvas 1>>\nSecond");
            // An empty profile replaces the rig's own before Execute, so no canvas name resolves
            // and the main panel stays in use.
            EngineHost.SetField(start, "canvasProfile", new CanvasProfile());
            start.Execute();
            Continue();
            Assert.Equal("Second", Main);
            Assert.Equal("", Side);
            Assert.Contains(Logs, log => log.Contains("Could not find dialogue canvas with name: 1"));
        }

        [Fact]
        public void AWaitInputTagHoldsTheTypewriterUntilContinue()
        {
            // The typewriter stops at the tag, so after a second only "Wait" shows. The first
            // Continue resumes the same line instead of advancing, and only the second brings in
            // "Next".
            Rig("Wait<waitinput> here\nNext").Execute();
            var line = Find<TMP_Text>("Main Panel Line");
            EngineHost.Run(1f);
            Assert.Equal("Wait", EngineHost.ShownText(line));
            Continue();
            EngineHost.Run(1f);
            Assert.Equal("Wait here", EngineHost.ShownText(line));
            Continue();
            Assert.Equal("Next", Main);
        }

        [Fact]
        public void EachCommandReachesItsTarget()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so "0.5" only arrives as 0.5 if the animation
            // command parses numbers without regard to the current culture. The culture stays set
            // on the thread, so the finally block restores it even if Execute throws.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var material = new Material(Shader.Find("Dither"));
            var intro = With(ScriptableObject.CreateInstance<PlayableAsset>(), ("m_Duration", 10.0));
            var open = new Sprite();
            // The commands before line A all run on Execute. After Continue the dither clips play:
            // Light over the Slow duration, then Missing, which has no entry in the clips table.
            var start = Rig("<<setAnimation Cat float Speed 0.5>>\n<<setAnimation Cat bool Sleeping true>>\n<<setAnimation Cat trigger Purr set>>\n" +
                            "<<log Cat Miaow>>\n<<playFade Screen Dark>>\n<<triggerTimeline Intro>>\n<<setsprite Sign Open>>\nA\n" +
                            "<<playDitherClip Screen Light Slow \"\">>\n<<playDitherClip Screen Missing \"\" \"\">>\nB", () =>
            {
                var cat = new GameObject("Cat");
                // The Purr trigger moves Idle to Purring, so the trigger command shows up in the
                // state one frame later.
                cat.AddComponent<Animator>().runtimeAnimatorController = new EngineHost.AnimatorController("Cat")
                    .Float("Speed").Bool("Sleeping").Trigger("Purr").State("Idle").State("Purring").Transition("Idle", "Purring", "Purr");
                cat.AddComponent<AnimatorYarnCommands>();
                var screen = new GameObject("Screen");
                // clips maps names to target dither values and durations maps names to seconds, so
                // Dark aims at 1 and Light aims at 0.25 over Slow's 2 s.
                With(screen.AddComponent<DitherClipRunner>(), ("material", material),
                    ("clips", new SerializableDictionary<string, float> { ["Dark"] = 1f, ["Light"] = 0.25f }),
                    ("durations", new SerializableDictionary<string, float> { ["Slow"] = 2f }));
                screen.AddComponent<DitherYarnCommands>();
                var playables = With(ScriptableObject.CreateInstance<PlayableAssetCollection>(),
                    ("playableAssetsByKey", new SerializableDictionary<string, PlayableAsset> { ["Intro"] = intro }));
                // With play on awake off, a Playing state can only come from triggerTimeline.
                var director = With(new GameObject("Director").AddComponent<PlayableDirector>(), ("m_PlayOnAwake", false));
                With(new GameObject("Timelines").AddComponent<YarnTimelineCommands>(), ("runner", UnityEngine.Object.FindObjectOfType<DialogueRunner>()),
                    ("playables", playables), ("director", director));
                var sign = new GameObject("Sign");
                sign.AddComponent<SpriteRenderer>();
                sign.AddComponent<SpriteSwitcher>().sprites = new[] { new SpriteSwitcher.SpriteInfo { name = "Open", sprite = open } };
            });
            try
            {
                start.Execute();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            var animator = Find<Animator>("Cat");
            Assert.Equal(0.5f, animator.GetFloat("Speed"));
            Assert.True(animator.GetBool("Sleeping"));
            EngineHost.Step(Frame);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Purring"));
            Assert.Contains("Yarn (Log): Miaow", Logs);
            Assert.Equal(intro, Find<PlayableDirector>("Director").playableAsset);
            Assert.Equal(PlayState.Playing, Find<PlayableDirector>("Director").state);
            Assert.Same(open, Find<SpriteRenderer>("Sign").sprite);
            // By 1.1 s the fade to Dark has reached its clip value of 1.
            EngineHost.Run(1.1f);
            Assert.Equal(1f, material.GetFloat("_Dither"));

            Continue();
            // Light starts from 1 and takes 2 s, so at 1.1 s the value is partway and at 2.1 s it
            // sits at 0.25. The Missing clip logs exactly one message that names it.
            EngineHost.Run(1.1f);
            Assert.InRange(material.GetFloat("_Dither"), 0.3f, 0.9f);
            EngineHost.Run(1f);
            Assert.Equal(0.25f, material.GetFloat("_Dither"));
            Assert.Single(Logs, log => log.Contains("couldn't find it"));
            Assert.Contains("Missing", Logs.Find(log => log.Contains("couldn't find it")));
        }

        [Fact]
        public void LookingAtAnOptionButtonSelectsItAndSubmittingChoosesIt()
        {
            var selected = new List<Button>();
            Rig("Where to?\n-> Left\n    Went left\n-> Right\n    Went right", () =>
            {
                new GameObject("Event System").AddComponent<UnityEngine.EventSystems.EventSystem>();
                var right = Find<Button>("Main Panel Option 2");
                // The new camera sits at the origin looking along +z, so this option is moved to z
                // 5 and given a collider, placing it in the selector's line of sight.
                right.transform.position = new Vector3(0f, 0f, 5f);
                right.gameObject.AddComponent<BoxCollider>();
                var onSelected = new UnityEvent<Button>();
                onSelected.AddListener(selected.Add);
                With(new GameObject("Camera", typeof(Camera)).AddComponent<OptionSelector>(), ("sphereCastRadius", 0.1f),
                    ("options", new[] { Find<Button>("Main Panel Option 1"), right }), ("continueDialogueActions", new InputSo[0]),
                    ("onObjectSelected", onSelected), ("onObjectDeselected", new UnityEvent<Button>()));
            }).Execute();
            EngineHost.Step(Frame);
            // Before Continue no options are showing, so nothing is selected even though the
            // camera faces the button.
            Assert.Empty(selected);

            Continue();
            // Once the options appear, the looked-at button is selected, and Submit picks it,
            // which takes the Right branch.
            Assert.Equal("Main Panel Option 2", selected[^1].name);
            Assert.True(EngineHost.Submit());
            Assert.Equal("Went right", Main);
        }

        [Fact]
        public void ASecondRunOfTheSameInstanceDoesNotAddTheProgramTwice()
        {
            var start = Rig("Hello");
            var done = With(new IsDialogueDoneCondition(), ("dialogueInstance", Find<DialogueInstance>("Dialogue")));
            start.Execute();
            Continue();
            Assert.True(done.IsSatisfied());

            // Running the same action again restarts the Start node: done turns false, Hello shows
            // again and one Continue finishes it.
            start.Execute();
            Assert.False(done.IsSatisfied());
            Assert.Equal("Hello", Main);
            Continue();
            Assert.True(done.IsSatisfied());
        }
    }
}
