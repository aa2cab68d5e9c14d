/*
 * Tests of items in Phase 1, starting with the player at (-5, 1, 0) facing the cup. Pickupables go
 * into the holder and onto PutDownSpots, including refused item types and the first free spot on a
 * tray. The tests also cover the drink sound's lockout, inspection and photo viewing and how each
 * is undone with Back, and the collectibles' slot fill. Face moves and turns the player and waits
 * for focus, and Build wraps EngineHost.Build to return what it made. Extra items come from
 * Example.Scenes helpers with private fields set by name.
 */
using System.Collections.Generic;
using System.Linq;
using Forgotten;
using Melvilia.Forgotten;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.UI;
using Xunit;
using static Example.Scenes;

namespace Tests
{
    public class ItemsTests : GameTest
    {
        private readonly PlayerController player;
        private readonly InteractionFocus focus;
        private readonly PickupableHolder holder;
        private readonly Pickupable cup;
        private readonly PutDownSpot saucer;

        public ItemsTests()
        {
            EngineHost.LoadScene("Phase 1");
            player = Object.FindObjectOfType<PlayerController>();
            focus = Object.FindObjectOfType<InteractionFocus>();
            holder = Object.FindObjectOfType<PickupableHolder>();
            cup = Find<Pickupable>("Cup");
            saucer = Find<PutDownSpot>("Saucer");
            Face(new Vector3(-5f, 1f, 0f), -90f);
        }

        private void Face(Vector3 position, float yaw)
        {
            player.MoveTo(position, Quaternion.Euler(0f, yaw, 0f));
            // 0.2 s lets focus settle on whatever is in front after the move.
            EngineHost.Run(0.2f);
        }

        private static T Build<T>(System.Func<T> build)
        {
            T built = default;
            EngineHost.Build(() => built = build());
            return built;
        }

        [Fact]
        public void PickingUpHoldsTheCupAndPuttingItDownLeavesItOnTheSaucer()
        {
            Press("Interact");
            Assert.Same(cup, holder.HeldItem);
            Assert.True(cup.IsPickedUp);
            // A held cup is parented to the holding location and moved onto the Pickupables layer.
            Assert.Equal("Holding Location", cup.transform.parent.name);
            Assert.Equal(LayerMask.NameToLayer("Pickupables"), cup.gameObject.layer);

            EngineHost.Run(0.5f);                                       // the interactor's delay
            Assert.Same(saucer.GetComponent<PutDownInteractable>(), focus.CurrentFocus);
            Press("Interact");
            EngineHost.Run(0.6f);
            Assert.Null(holder.HeldItem);
            // After the put-down, the cup sits exactly on the saucer and is its child. Its
            // collider is back on, and the saucer counts as occupied.
            Assert.Same(cup, saucer.Content);
            Assert.True(saucer.IsOccupied);
            Assert.Same(saucer.transform, cup.transform.parent);
            Assert.Equal(0f, Vector3.Distance(saucer.transform.position, cup.transform.position), 3);
            Assert.True(cup.InteractableCollider.enabled);
            Assert.Same(cup, focus.CurrentFocus);                       // the taken saucer is no longer offered
        }

        [Fact]
        public void ASpotForAnotherItemTypeIsRefused()
        {
            // The plate spot takes a newly made item type, not the cup's, and stands nearer than
            // the saucer.
            var plate = Build(() => Spot("Plate", new Vector3(-7.5f, 1.7f, 0f), EngineHost.CreateAsset<ItemType>("Plate Food")));
            Press("Interact");
            EngineHost.Run(0.5f);
            Assert.Same(saucer.GetComponent<PutDownInteractable>(), focus.CurrentFocus);    // past the nearer plate

            Press("Interact");
            EngineHost.Run(0.6f);
            Assert.Same(cup, saucer.Content);
            // The plate stays free because the put-down went to the saucer.
            Assert.True(plate.IsFree);
        }

        [Fact]
        public void AnEmptyHandIsNotOfferedATrayAndTheHeldCupGoesOnItsFirstFreeSpot()
        {
            var coffee = cup.Type;
            var tray = Build(() =>
            {
                // The tray takes the cup's own item type and has two spots at z 0.2 and 0.4.
                var multi = Item<MultiPutDownInteractable>("Tray", new Vector3(-6f, 1.7f, 0f), "Put it on the tray", coffee);
                var spots = new List<PutDownSpot>();
                foreach (var z in new[] { 0.2f, 0.4f })
                {
                    var spot = new GameObject("Tray Spot").AddComponent<PutDownSpot>();
                    spot.transform.position = new Vector3(-6f, 1.8f, z);
                    spot.onPutDownComplete = new UnityEvent();
                    spots.Add(spot);
                }
                // An inactive spoon set as the first spot's content makes that spot count as
                // taken.
                var occupant = new GameObject("Spoon");
                occupant.SetActive(false);
                EngineHost.SetField(spots[0], "content", occupant.AddComponent<Pickupable>());
                return With(multi, ("spots", spots));
            });
            // Facing again after the build lets focus re-evaluate with the tray present.
            Face(new Vector3(-5f, 1f, 0f), -90f);
            Assert.Same(cup, focus.CurrentFocus);                       // behind the tray, which an empty hand skips
            Press("Interact");
            EngineHost.Run(0.5f);
            Assert.Same(tray, focus.CurrentFocus);

            Press("Interact");
            EngineHost.Run(0.6f);
            var spots = EngineHost.GetField<List<PutDownSpot>>(tray, "spots");
            // The cup goes to the second spot, the first free one, which leaves the tray with no
            // empty spot.
            Assert.Same(cup, spots[1].Content);
            Assert.False(tray.HasEmptySpot);
        }

        [Fact]
        public void DrinkingPlaysItsSoundAndLocksOutForItsTime()
        {
            const string sip = "event:/SFX/Drink Coffee";
            var animator = cup.GetComponent<Animator>();
            Press("Interact");
            // Turning to face 180 degrees leaves nothing focused, so Interact drinks instead of
            // interacting.
            Face(new Vector3(-5f, 1f, 0f), 180f);
            Assert.Null(focus.CurrentFocus);

            Press("Interact");
            Assert.Equal(1, EngineHost.FmodStartedEvents.Count(e => e == sip));
            Assert.Equal(3, animator.GetInteger("CoffeeCounter"));
            EngineHost.Run(0.1f);
            // 0.1 s after the sip, the cup's animator is in the "Tilt" state.
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Tilt"));

            EngineHost.Run(1f);
            Press("Interact");
            Assert.Equal(1, EngineHost.FmodStartedEvents.Count(e => e == sip));   // still within the 1.25 s lockout
            // From the first sip this is about 0.033 + 0.1 + 1 + 0.033 + 0.2 ≈ 1.37 s, past the
            // lockout, so the next press plays a second sip.
            EngineHost.Run(0.2f);
            Press("Interact");
            Assert.Equal(2, EngineHost.FmodStartedEvents.Count(e => e == sip));
        }

        [Fact]
        public void InspectingBringsTheObjectUpWithItsTitleAndBackReturnsIt()
        {
            // Registers an "Items" table in English so the book's localized title, remarks, exit
            // prompt and text resolve.
            EngineHost.AddStrings("Items", "en", new Dictionary<string, string> { ["title"] = "A book", ["remarks"] = "Worn.", ["exit"] = "Back", ["text"] = "Page one" });
            var start = new Vector3(-7f, 1.7f, 2f);
            var book = Build(() => With(Item<Inspectable>("Book", start, "Read the book", null), ("titleTextLocalized", new LocalizedString("Items", "title")),
                ("remarksLocalized", new LocalizedString("Items", "remarks")), ("exitPromptTextLocalized", new LocalizedString("Items", "exit")),
                ("objectTextLocalized", new LocalizedString("Items", "text"))));
            var canvas = Object.FindObjectOfType<InspectableCanvas>();
            Face(new Vector3(-5f, 1f, 2f), -90f);

            Press("Interact");
            Assert.True(canvas.IsInspecting);
            // Inspecting turns interaction focus off until the object is returned.
            Assert.False(focus.InteractionOn);
            EngineHost.Run(1f);
            Assert.Equal(InspectableCanvas.State.Displaying, canvas.CurrentState);
            Assert.Equal("A book", Find<TextMeshProUGUI>("Title").text);
            var held = Object.FindObjectOfType<InspectablePosition>().transform.position;
            // After 1 s the canvas is displaying, and the book sits exactly at the inspect
            // position.
            Assert.Equal(0f, Vector3.Distance(held, book.transform.position), 3);

            Press("Back");
            EngineHost.Run(1f);
            Assert.False(canvas.IsInspecting);
            Assert.Equal(InspectableCanvas.State.Inactive, canvas.CurrentState);
            // Back returns the book to its start with its collider on, and restores focus and
            // zoom.
            Assert.Equal(0f, Vector3.Distance(start, book.transform.position), 3);
            Assert.True(book.InteractableCollider.enabled);
            Assert.True(focus.InteractionOn);
            Assert.True(canvas.PlayerZoom.CanZoom);

            // With dontMoveObject set, zoom is disabled during the inspection and restored after
            // Back.
            EngineHost.SetField(book, "dontMoveObject", true);
            Press("Interact");
            EngineHost.Run(1f);
            Assert.False(canvas.PlayerZoom.CanZoom);
            Press("Back");
            EngineHost.Run(1f);
            Assert.True(canvas.PlayerZoom.CanZoom);
        }

        [Fact]
        public void ViewingAPhotoHoldsItUpAndBackPutsItOnItsSpot()
        {
            var photo = Build(() =>
            {
                var viewable = Item<Viewable>("Photo", new Vector3(-7f, 1.7f, 2f), "Look at the photo", null);
                var spot = new GameObject("Photo Spot").AddComponent<PutDownSpot>();
                spot.transform.position = viewable.transform.position;
                spot.onPutDownComplete = new UnityEvent();
                // The photo starts as a child of its own spot at the same position. Shadow changes
                // while held are turned off, and ReturnToPickupSpot sends it back there.
                viewable.transform.SetParent(spot.transform, true);
                EngineHost.SetField(EngineHost.GetField<object>(viewable, "shadows"), "changeShadowsWhileHolding", false);
                return With(viewable, ("pickupableCollider", viewable.GetComponent<Collider>()), ("canInteractWith", new List<ItemType>()),
                    ("pickupEvent", new UnityEvent()), ("putDownEvent", new UnityEvent()), ("onViewFinished", Viewable.ViewingFinishedStrategy.ReturnToPickupSpot));
            });
            var viewer = Object.FindObjectOfType<ViewableViewer>();
            var viewing = With(new IsViewingPhotoCondition(), ("photoViewer", viewer), ("isViewingThis", photo));
            EngineHost.Run(0.5f);                                       // set down on its spot at the start
            Face(new Vector3(-5f, 1f, 2f), -90f);

            Press("Interact");
            EngineHost.Run(0.5f);
            Assert.True(viewing.IsSatisfied());
            Assert.Equal("Press Back (Back)\n to put down", Find<TextMeshProUGUI>("Photo Hint").text);
            // While held, its spot is free and the hint names the Back action.
            Assert.False(photo.CurrentSpot.IsOccupied);

            Press("Back");
            EngineHost.Run(1f);
            Assert.False(viewing.IsSatisfied());
            Assert.Equal(ViewableViewer.State.Inactive, viewer.CurrentState);
            // After Back the viewer is inactive, and the photo is again the content of its spot,
            // exactly on it.
            Assert.Same(photo, photo.CurrentSpot.Content);
            Assert.Equal(0f, Vector3.Distance(photo.CurrentSpot.transform.position, photo.transform.position), 3);
        }

        [Fact]
        public void CollectingFillsSlotsInOrderAndANewCollectionDuringTheClearingFadeKeepsItsSlots()
        {
            var manager = Object.FindObjectOfType<CollectManager>();
            var slots = Find<RectTransform>("Collectibles");
            Sprite[] Shown() => slots.GetComponentsInChildren<Image>().Select(i => i.sprite).ToArray();

            manager.SetupCollectionUI(3);
            manager.SetupCollectionUI(3);
            // Two setups for a collection of 3 mark the first two slots Found and leave the third
            // Not Found, so each call fills the next slot in order.
            Assert.Equal(new[] { "Found", "Found", "Not Found" }, Shown().Select(s => s.name));

            manager.ClearCollectionUI();
            // The new collection starts while the cleared one is still fading. After 0.5 s it
            // keeps its own two slots, the first Found.
            manager.SetupCollectionUI(2);
            EngineHost.Run(0.5f);
            Assert.Equal(new[] { "Found", "Not Found" }, Shown().Select(s => s.name));
        }
    }
}
