/*
 * Seats the player at the Phase 1 computer and checks the mail flow. This covers the camera glide
 * and blocked walking while seated, inbox order, reading as an event, leaving, and undoing the
 * new-mail event. Every test starts from the constructor's pose, 3 m from the computer, facing it.
 * Inbox returns null while the inbox panel is hidden, so a closed inbox differs from an empty one.
 * Events are pulled out of their updaters by reflection, so tests can read Executed and conditions
 * and call Undo.
 */
using System.Linq;
using Forgotten;
using Forgotten.EventSystem;
using Forgotten.MailSystem;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MailTests : GameTest
    {
        private readonly PlayerController player;
        private readonly Transform camera;

        /// <summary>Phase 1 with the player 3 m from the computer, facing it.</summary>
        public MailTests()
        {
            EngineHost.LoadScene("Phase 1");
            player = Object.FindObjectOfType<PlayerController>();
            camera = player.transform.Find("Main Camera");
            EngineHost.Run(0.2f);
            player.MoveTo(new Vector3(6f, 1f, 0f), Quaternion.Euler(0f, 180f, 0f));
            EngineHost.Run(0.2f);
        }

        /// <summary>
        /// Names come in child order under Mail List, so array equality also checks the order.
        /// </summary>
        private static string[] Inbox() =>
            Find<Transform>("Inbox").gameObject.activeSelf ? Find<Transform>("Mail List").Cast<Transform>().Select(t => t.name).ToArray() : null;

        /// <summary>
        /// Reads the updater's private gameEvent field; the cast throws if it holds another
        /// IGameEvent type.
        /// </summary>
        private static GameEvent EventOf(string updater) => (GameEvent)EngineHost.GetField<IGameEvent>(Find<GameEventUpdater>(updater), "gameEvent");

        /// <summary>Whether holding forward walks the player within a few frames.</summary>
        private bool Walks()
        {
            var start = player.transform.position;
            // Holds forward for three frames, then releases it so later steps start with no input.
            // A move over 0.1 m counts as walking.
            EngineHost.SetRewiredAxis("MoveVertical", 1f);
            EngineHost.Run(3 * Frame);
            EngineHost.SetRewiredAxis("MoveVertical", 0f);
            return Vector3.Distance(start, player.transform.position) > 0.1f;
        }

        [Fact]
        public void UsingTheComputerSeatsThePlayerGlidesTheCameraToTheScreenAndOpensTheInbox()
        {
            Press("Interact");
            EngineHost.Run(1.1f);

            Assert.Equal(new[] { "Your library card" }, Inbox());
            // Seating moves the player 1.5 m toward −z, and the camera ends near (6, 1.7, −2.3).
            Assert.Equal(new Vector3(6f, 1f, -1.5f), player.transform.position);
            Assert.True(Vector3.Distance(new Vector3(6f, 1.7f, -2.3f), camera.position) < 0.05f);
            Assert.False(Walks());
            Assert.False(Find<Interactable>("Computer").enabled);
        }

        [Fact]
        public void ANewMailHeadsTheInboxAndOpeningItCountsAsReadingIt()
        {
            Press("Interact");
            // M brings in the new mail, which must appear above the older one.
            Press(KeyCode.M);
            Assert.Equal(new[] { "Sunday lunch", "Your library card" }, Inbox());
            var reading = EventOf("Read Sunday Lunch");
            Assert.False(reading.Executed);

            EngineHost.Click("Sunday lunch");
            EngineHost.Step(Frame);
            Assert.True(reading.Executed);
            Assert.Equal("Aunt Ida", Find<TextMeshProUGUI>("sender").text);
            Assert.Contains("Sunday", Find<TextMeshProUGUI>("content").text);

            EngineHost.Click("Back");
            EngineHost.Step(Frame);
            // After Back, the read condition is no longer satisfied, even though the event stays
            // executed.
            Assert.False(reading.Conditions[0].IsSatisfied());
            Assert.StartsWith("Aunt Ida", Find<Transform>("Sunday lunch").GetComponentInChildren<TextMeshProUGUI>().text);
            // Only the entry that was never opened carries the leading asterisk.
            Assert.StartsWith("* City Library", Find<Transform>("Your library card").GetComponentInChildren<TextMeshProUGUI>().text);
        }

        [Fact]
        public void LeavingGlidesTheCameraBackAndGivesTheControlsBackOnArrival()
        {
            Press("Interact");
            EngineHost.Run(1.1f);
            EngineHost.Click("Leave");
            EngineHost.Step(Frame);
            // Right after Leave the inbox is closed, but walking is still blocked. Controls come
            // back only once the camera reaches the head, 0.5 s later.
            Assert.Null(Inbox());
            Assert.False(Walks());

            EngineHost.Run(0.5f);
            Assert.True(Vector3.Distance(player.headPosition.position, camera.position) < 0.01f);
            Assert.True(Find<Interactable>("Computer").enabled);
            Assert.True(Walks());
        }

        [Fact]
        public void LeavingAfterAnAngledApproachLeavesThePlayerFacingWhereTheSeatTurnedThem()
        {
            // Facing the computer from 2 m west and 1 m north: 63 degrees off the seat's facing.
            player.MoveTo(new Vector3(4f, 1f, -2f), Quaternion.Euler(0f, 117f, 0f));
            EngineHost.Run(0.2f);
            Press("Interact");
            EngineHost.Run(1.1f);
            EngineHost.Click("Leave");
            EngineHost.Run(0.6f);
            // Checked on arrival and again 2 s later, so the yaw must hold at the seat's 180
            // degrees rather than return to the approach's 117.
            Assert.Equal(180f, player.transform.eulerAngles.y, 1);

            EngineHost.Run(2f);
            Assert.Equal(180f, player.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void UndoingTheNewMailTakesItOutOfTheInboxAndClosesItIfOpen()
        {
            Press("Interact");
            Press(KeyCode.M);
            EngineHost.Click("Sunday lunch");
            EngineHost.Step(Frame);

            // Undo is called straight on the event while the mail is open, so the view must close
            // and the read condition clear too.
            EventOf("New Mail").Undo();
            EngineHost.Step(Frame);
            Assert.Equal(new[] { "Your library card" }, Inbox());
            Assert.False(EventOf("Read Sunday Lunch").Conditions[0].IsSatisfied());
            Assert.False(Find<Transform>("Mail View").gameObject.activeSelf);
        }
    }
}
