/*
 * Tests of Phase 1's reading and eye behaviour: a pad cursor picking papers on a desk, the eyelid
 * handler's open, close and blink cycles and the conditions that read them, dozing off into a
 * teleport behind the blink animation, and the letter's book with its page turning. The
 * constructor loads "Phase 1" and keeps the player. Each test then drives time with EngineHost.Run
 * and Step and feeds Rewired axes and buttons. Its assertions read scene objects found by name,
 * and page text through Spread.
 */
using System.Collections.Generic;
using Example;
using Forgotten;
using Forgotten.EventSystem;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EyesTests : GameTest
    {
        private readonly PlayerController player;

        public EyesTests()
        {
            EngineHost.LoadScene("Phase 1");
            // Found by type, so the test relies on the scene holding a single PlayerController.
            player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        }

        /// <summary>
        /// Joins the shown text of both pages with " | ". An empty right page leaves a trailing
        /// separator, as in "Love, Grandma | ".
        /// </summary>
        private string Spread => EngineHost.ShownText(Find<TMP_Text>("Left Page")) + " | " + EngineHost.ShownText(Find<TMP_Text>("Right Page"));

        /// <summary>Holds "forward" and tells whether the player walks within a few frames.</summary>
        private bool Walks()
        {
            var start = player.transform.position;
            // The axis is zeroed again before measuring, so the walk lasts only 0.1 s. Moving more
            // than 0.1 units counts as walking; a blocked player stays under that.
            EngineHost.SetRewiredAxis("MoveVertical", 1f);
            EngineHost.Run(0.1f);
            EngineHost.SetRewiredAxis("MoveVertical", 0f);
            return (player.transform.position - start).magnitude > 0.1f;
        }

        [Fact]
        public void WithAPadSubmitOpensOnlyTheBookPaperUnderTheSimulatedCursorAndTheListDoesNotCountAsTheLetter()
        {
            EngineHost.Run(0.2f);
            // Places the player at the desk, turned 180 degrees, before interacting so that
            // Interact reaches the desk and not the lamp.
            player.MoveTo(new Vector3(-4f, 1f, -4f), Quaternion.Euler(0f, 180f, 0f));
            EngineHost.Run(0.2f);
            Press("Interact");
            // With a joystick as the last active controller, the simulated cursor replaces the
            // mouse for the papers.
            EngineHost.SetLastActiveController(Rewired.ControllerType.Joystick);
            EngineHost.Run(1f);
            Press("Submit");                                        // the cursor starts in the middle, on the book between the papers
            // Submit on the book opens no document, so the display object stays inactive.
            Assert.False(Find<Transform>("Document Display").gameObject.activeSelf);

            // Pushes the cursor left at -0.3 for 0.5 s. The extra frame after zeroing the axis
            // lets the hover marks update before they are checked.
            EngineHost.SetRewiredAxis("CursorHorizontal", -0.3f);
            EngineHost.Run(0.5f);
            EngineHost.SetRewiredAxis("CursorHorizontal", 0f);
            EngineHost.Step(Frame);
            // Only the shopping list is marked as under the cursor; the letter's mark stays off.
            Assert.True(Find<Transform>("Shopping List Mark").gameObject.activeSelf);
            Assert.False(Find<Transform>("Letter Paper Mark").gameObject.activeSelf);
            Press("Submit");
            EngineHost.Run(0.5f);
            // StartsWith is used because the spread goes on past the list's first line.
            Assert.StartsWith("Milk, eggs, tulip bulbs.", Spread);

            Press("Interact");                                      // the list is not the letter: closing it sends nobody to bed
            EngineHost.Run(3f);
            Assert.DoesNotContain("GameEvent Read the letter executed!", Logs);
            // One decimal place is enough to show the player was not moved off x = -4, so no
            // bedtime teleport ran.
            Assert.Equal(-4f, player.transform.position.x, 1);
        }

        [Fact]
        public void ClosingThenOpeningTheEyesReachesEachStateAndTheConditionsSeeIt()
        {
            // Both conditions are built by hand and wired to the scene's eyelids through their
            // private fields; inState asks for Closed.
            var eyelids = Find<EyeLidHandlerComponent>("Eyelids");
            var open = Scenes.EyesAre(EyeState.Open);
            EngineHost.SetField(open, "handler", eyelids);
            var inState = new EyesInStateCondition();
            EngineHost.SetField(inState, "handlerComponent", eyelids);
            EngineHost.SetField(inState, "state", EyeState.Closed);

            EngineHost.Run(0.5f);                                   // "Open the eyes" runs for 1.5 s
            // 0.5 s into the 1.5 s opening, the handler reports a transition, and the Open
            // condition is not yet met.
            Assert.True(eyelids.IsTransitioning);
            Assert.False(open.IsSatisfied());
            EngineHost.Run(1.1f);
            // At 1.6 s the opening has ended, and the cutoff rests at its open value of 1.1.
            Assert.Equal(1.1f, eyelids.GetCutoff(), 3);
            Assert.True(open.IsSatisfied());
            Assert.False(inState.IsSatisfied());

            var close = new SetEyeStateAction();
            EngineHost.SetField(close, "handler", eyelids);
            EngineHost.SetField(close, "eyeState", EyeState.Closed);
            close.Execute();
            EngineHost.Run(1.9f);                                    // the handler's own 2 s
            // At 1.9 s of the 2 s close the eyes do not yet count as closed. 0.2 s later they do,
            // with the cutoff at its closed value of -0.4.
            Assert.False(inState.IsSatisfied());
            EngineHost.Run(0.2f);
            Assert.Equal(-0.4f, eyelids.GetCutoff(), 3);
            Assert.True(inState.IsSatisfied());
            Assert.False(open.IsSatisfied());

            // Undo reverses the close action, and 2.1 s covers the handler's 2 s reopening.
            close.Undo();
            EngineHost.Run(2.1f);
            Assert.True(open.IsSatisfied());

            var blink = new BlinkAction();
            EngineHost.SetField(blink, "handler", eyelids);
            // Custom times of 0.5 s to close and 0.5 s to open make the whole blink 1 s long.
            EngineHost.SetField(blink, "customCloseTime", true);
            EngineHost.SetField(blink, "customCloseTimeValue", 0.5f);
            EngineHost.SetField(blink, "customOpenTime", true);
            EngineHost.SetField(blink, "customOpenTimeValue", 0.5f);
            blink.Execute();
            var lowest = float.MaxValue;
            // 70 frames of 1/60 s is about 1.17 s, enough for the 1 s blink. The lowest cutoff
            // seen proves the lids reached -0.4 before reopening.
            for (var i = 0; i < 70; i++)
            {
                EngineHost.Step(Frame);
                lowest = Mathf.Min(lowest, eyelids.GetCutoff());
            }
            Assert.Equal(-0.4f, lowest, 3);
            Assert.True(open.IsSatisfied());
        }

        [Fact]
        public void DozingOffRunsTheTeleportOnlyBehindClosedEyesAndGivesInputBackAfter()
        {
            var blink = Find<BlinkAnimator>("Blink");
            var animator = blink.GetComponent<Animator>();
            // Waits 1.6 s for the opening eyes, then opens the letter and closes it with Interact,
            // which starts dozing off.
            EngineHost.Run(1.6f);
            EngineHost.Click("Letter");
            EngineHost.Run(0.1f);
            Press("Interact");

            // Forward stays held through the whole doze, so any movement shows input has come
            // back.
            EngineHost.SetRewiredAxis("MoveVertical", 1f);
            var start = player.transform.position;
            var frames = 0;
            while (player.transform.position == start && frames++ < 300) EngineHost.Step(Frame);
            Assert.InRange(frames, 45, 60);                          // closing takes 0.8 s at half speed
            Assert.True(blink.IsClosed());
            // The teleport lands exactly on the bed at (4, 1, 6), while the blink is closed.
            Assert.Equal(new Vector3(4f, 1f, 6f), player.transform.position);
            // The blink animator plays at half speed while dozing.
            Assert.Equal(0.5f, animator.GetFloat("speed"));

            var bed = player.transform.position;
            while (!blink.IsOpen() && frames++ < 600) EngineHost.Step(Frame);
            // Holding forward all through the reopening does not move the player, so input stays
            // blocked until the eyes are open.
            Assert.Equal(bed, player.transform.position);
            EngineHost.Run(0.2f);
            // Shortly after opening, the animator speed is back to 1 and the held axis walks the
            // player off the bed.
            Assert.Equal(1f, animator.GetFloat("speed"));
            Assert.NotEqual(bed, player.transform.position);
        }

        [Fact]
        public void TheLetterOpensBlocksMovementAndClosesOnInteractAlone()
        {
            var display = Find<DocumentDisplay>("Document Display");
            EngineHost.Run(0.2f);
            EngineHost.Click("Letter");

            Assert.True(display.IsDisplaying);
            // The first spread shows the letter's first two pages.
            Assert.Equal("Dear you, | the days are long here.", Spread);
            Assert.False(Walks());

            Press("Interact");
            Assert.False(display.IsDisplaying);
            Assert.False(display.gameObject.activeSelf);
            // Closing the letter also leaves the lamp's light off.
            Assert.False(Find<Light>("Lamp").enabled);
            Assert.True(Walks());
        }

        [Fact]
        public void TheBookTurnsThroughFivePagesWithoutSkipping()
        {
            EngineHost.Click("Letter");
            var spreads = new List<string> { Spread };
            // Three Next clicks on a three-spread book. The third click must leave the last spread
            // in place rather than wrap or skip.
            for (var i = 0; i < 3; i++)
            {
                EngineHost.Click("Next Page");
                spreads.Add(Spread);
            }
            EngineHost.Click("Previous Page");
            spreads.Add(Spread);
            // First Page returns from the middle spread straight to the opening spread.
            EngineHost.Click("First Page");
            spreads.Add(Spread);

            Assert.Equal(new[]
            {
                "Dear you, | the days are long here.",
                "I planted the tulips. | Come by in spring.",
                "Love, Grandma | ",
                "Love, Grandma | ",
                "I planted the tulips. | Come by in spring.",
                "Dear you, | the days are long here.",
            }, spreads);
        }
    }
}
