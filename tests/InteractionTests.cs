/*
 * Interaction tests in Phase 1, with the player placed at the start facing the lamp. They cover
 * focus choice among interactables and losing focus on looking away, and the close-up note that
 * grows and fires its near event. They also cover focus filters, highlight requests that keep the
 * lamp lit, one interact event per press, the prompt after a focus change, and the proximity dots.
 * Add builds extra interactables through EngineHost.Build, and LampColor reads the lamp material's
 * "_Color".
 */
using Forgotten;
using Forgotten.EventSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class InteractionTests : GameTest
    {
        private readonly PlayerController player;
        private readonly InteractionFocus focus;
        private readonly Interactable lamp;

        public InteractionTests()
        {
            EngineHost.LoadScene("Phase 1");
            player = Object.FindObjectOfType<PlayerController>();
            focus = Object.FindObjectOfType<InteractionFocus>();
            lamp = Find<Interactable>("Lamp");
            // 0.2 s lets focus settle on the lamp before each test starts.
            EngineHost.Run(0.2f);
        }

        private static Interactable Add(string name, Vector3 position, string prompt)
        {
            Interactable added = null;
            EngineHost.Build(() => added = Example.Scenes.Interactable(name, position, prompt));
            return added;
        }

        private Color LampColor => lamp.GetComponent<MeshRenderer>().material.GetColor("_Color");

        [Fact]
        public void FocusPicksTheNearestValidInteractableAndUnfocusesWhenLookingAway()
        {
            var cursor = GameObject.FindGameObjectWithTag("Cursor");
            cursor.SetActive(false);                    // enabled before the tagged cursor is there
            var radio = Add("Radio", new Vector3(0f, 1.7f, 4.6f), "Play the radio");
            cursor.SetActive(true);
            EngineHost.Run(0.2f);
            // Enabling the cursor after the radio exists must not log a NullReferenceException.
            Assert.DoesNotContain(Logs, log => log.Contains("NullReferenceException"));
            Assert.Same(lamp, focus.CurrentFocus);
            Assert.True(lamp.IsFocussed);
            Assert.True(lamp.GetComponent<ColorHighlight>().IsHighlighting);

            // Once the lamp is not interactive, the next frame focuses the radio behind it.
            lamp.IsInteractive = false;
            EngineHost.Step(Frame);
            Assert.Same(radio, focus.CurrentFocus);
            Assert.False(lamp.IsFocussed);

            // Turning 90 degrees leaves no interactable in view, and two frames are enough for
            // focus and highlight to drop.
            player.Rotate(Quaternion.Euler(0f, 90f, 0f));
            EngineHost.Run(2 * Frame);
            Assert.Null(focus.CurrentFocus);
            Assert.False(radio.IsFocussed);
            Assert.False(radio.GetComponent<ColorHighlight>().IsHighlighting);
        }

        [Fact]
        public void TheNotesWritingShowsCloseUpGrowsWhileFocusedAndShrinksBackAndARestartFiresItsNearAgain()
        {
            var text = Find<TextMeshPro>("Note Text");
            var note = Find<InWorldText>("Note");
            var nears = 0;
            var onNear = new UnityEngine.Events.UnityEvent();
            onNear.AddListener(() => nears++);
            // Replaces the note's near event with one that counts its calls.
            EngineHost.SetField(note, "onNear", onNear);

            player.MoveTo(new Vector3(0f, 1f, -7f), Quaternion.Euler(0f, 180f, 0f));
            EngineHost.Run(1f);
            // One second after walking up, near has fired once, the text is fully opaque, and it
            // has grown to 1.1 scale while focused.
            Assert.Equal(1, nears);
            Assert.Equal(1f, text.alpha, 2);
            Assert.Equal(1.1f, text.transform.localScale.x, 2);

            player.Rotate(Quaternion.Euler(0f, 90f, 0f));
            EngineHost.Run(1f);
            // Looking away shrinks the text back to scale 1.
            Assert.Equal(1f, text.transform.localScale.x, 2);

            note.enabled = false;
            // Disabling and re-enabling the note restarts it, and near fires a second time.
            note.enabled = true;
            EngineHost.Step(Frame);
            Assert.Equal(2, nears);
        }

        [Fact]
        public void AFailureFilterRejectsAndAMatchFilterLimits()
        {
            var rejectAll = new InteractableTypeFilter<Interactable>();
            // A failure filter matching every Interactable leaves nothing to focus.
            focus.FailureFilters.Add(rejectAll);
            EngineHost.Step(Frame);
            Assert.Null(focus.CurrentFocus);

            focus.FailureFilters.Remove(rejectAll);
            // A match filter for Inspectable alone does not admit the lamp.
            focus.MatchFilters.Add(new InteractableTypeFilter<Melvilia.Forgotten.Inspectable>());
            EngineHost.Step(Frame);
            Assert.Null(focus.CurrentFocus);

            // Adding a second match filter for Interactable brings the lamp back, so matching one
            // of several match filters is enough.
            focus.MatchFilters.Add(new InteractableTypeFilter<Interactable>());
            EngineHost.Step(Frame);
            Assert.Same(lamp, focus.CurrentFocus);
        }

        [Fact]
        public void HighlightLastsUntilItsLastRequesterCancels()
        {
            var highlight = lamp.GetComponent<ColorHighlight>();
            EngineHost.Run(0.3f);
            var lit = LampColor;
            // The focused lamp's red channel is 0.8, and unlit it is 0.5.
            Assert.Equal(0.8f, lit.r, 3);

            // A manual highlight request keeps the lamp lit after focus leaves. Only cancelling
            // that last request turns it off.
            highlight.Highlight();
            player.Rotate(Quaternion.Euler(0f, 90f, 0f));
            EngineHost.Run(0.3f);
            Assert.True(highlight.IsHighlighting);
            Assert.Equal(lit, LampColor);

            highlight.CancelHighlight();
            EngineHost.Run(0.3f);
            Assert.False(highlight.IsHighlighting);
            Assert.Equal(0.5f, LampColor.r, 3);
        }

        [Fact]
        public void InteractFiresOncePerPressAndARemovedHandlerStaysRemoved()
        {
            var light = lamp.GetComponent<Light>();
            var interacted = 0;
            lamp.interactEvent.AddListener(() => interacted++);
            var condition = new IsInteractedWithCondition();
            EngineHost.SetField(condition, "interactable", lamp);
            // Setup then Teardown removes the condition's handler, so it must stay unsatisfied
            // after the interaction.
            condition.Setup();
            condition.Teardown();

            EngineHost.SetRewiredButton("Interact", true);
            // Holding Interact for 0.3 s fires the event once, and the lamp turns on.
            EngineHost.Run(0.3f);
            Assert.Equal(1, interacted);
            Assert.True(light.enabled);
            Assert.False(condition.IsSatisfied());

            EngineHost.SetRewiredButton("Interact", false);
            EngineHost.Run(0.5f);
            EngineHost.SetRewiredButton("Interact", true);
            // Only a new press after release fires again, and it turns the lamp back off.
            EngineHost.Step(Frame);
            Assert.Equal(2, interacted);
            Assert.False(light.enabled);
        }

        [Fact]
        public void ThePromptOfTheNextObjectStaysAfterADirectFocusChange()
        {
            var prompt = Find<TextMeshProUGUI>("Interaction Prompt");
            EngineHost.Run(0.3f);
            Assert.Equal("Switch the lamp", prompt.text);
            var radio = Add("Radio", new Vector3(1f, 1.7f, 4f), "Play the radio");

            // A 14 degree turn is enough to bring the radio at (1, 1.7, 4) into focus within two
            // frames.
            player.Rotate(Quaternion.Euler(0f, 14f, 0f));
            EngineHost.Run(2 * Frame);
            Assert.Same(radio, focus.CurrentFocus);
            EngineHost.Run(0.5f);

            // Half a second after the switch, the prompt stays visible, shows the radio's text,
            // and is fully opaque.
            Assert.True(prompt.gameObject.activeSelf);
            Assert.Equal("Play the radio", prompt.text);
            Assert.Equal(1f, prompt.alpha, 3);
        }

        [Fact]
        public void DotsAppearInRangeAndGoWhenTheirInteractableStopsBeingInteractive()
        {
            // The far radio at z = 9 is out of range, so only the lamp gets a dot.
            Add("Far Radio", new Vector3(0f, 1.7f, 9f), "Play the radio");
            EngineHost.Run(0.3f);
            var dot = Assert.Single(Object.FindObjectsOfType<ProximityDotImage>());
            Assert.EndsWith("Lamp", dot.name);
            // The lamp is straight ahead, so its dot sits at the screen's horizontal centre, fully
            // opaque.
            Assert.Equal(Screen.width / 2f, dot.transform.position.x, 0);
            Assert.Equal(1f, dot.GetComponentInChildren<Image>().color.a, 3);

            lamp.IsInteractive = false;
            EngineHost.Run(0.5f, 0.02f);                // a physics step each frame: the range drops it the frame it stops
            Assert.Empty(Object.FindObjectsOfType<ProximityDotImage>());
        }
    }
}
