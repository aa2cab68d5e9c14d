/*
 * Builds phase 1's objects behind the start position: localized titles and remarks, two
 * inspectables that set up collectibles, a pill box with clickable lids, a note whose in-world
 * text fades in and out, a photo on a frame, cutlery with a spoon rest and a two-spot tray, and
 * the music box. It expects a CollectManager and a ViewableViewer already in the scene, as made by
 * InspectionCanvas and Phase1Items. Items placed at the start are created at a put-down spot and
 * then parented to it.
 */
using System.Collections.Generic;
using Forgotten;
using Forgotten.EventSystem;
using Melvilia.Forgotten;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using static Forgotten.InWorldText.TextDecorationCondition;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        private const string ObjectsTable = "Objects";

        /// <summary>Phase 1's things behind the start: in a row 7 m back (x 3 to -3) a postcard and a pill box to inspect
        /// (the two collectibles), a photo to view, a spoon on its rest and a tray holding a knife (both for cutlery only), a music box;
        /// 10 m back a note whose writing shows close up.</summary>
        public static void Phase1Objects()
        {
            // The keys follow the "<name> title" and "<name> remarks" pattern that Inspected looks
            // up, and each locale gets the same text.
            AddStringsInEveryLocale(ObjectsTable, new Dictionary<string, string>
            {
                ["Postcard title"] = "A postcard from Lisbon", ["Postcard remarks"] = "Grandma's handwriting.",
                ["Pill Box title"] = "A pill box", ["Pill Box remarks"] = "Three lids, one a day.", ["exit"] = "Put it back",
            });
            var events = new GameObject("Object Events");
            var collect = Object.FindObjectOfType<CollectManager>();
            var box = Inspected("Pill Box", new Vector3(1f, 1.7f, -7f), "Look at the pill box");
            foreach (var item in new[] { Inspected("Postcard", new Vector3(2f, 1.7f, -7f), "Look at the postcard"), box })
            {
                // Interacting with either item calls SetupCollectionUI with 2, the number of these
                // inspectables. The lambda looks up collect only when the event runs.
                var collected = Event($"Found the {item.name}", Calls(() => collect.SetupCollectionUI(2)));
                collected.Conditions.Add(With(new IsInteractedWithCondition(), ("interactable", item)));
                Updater(events, collected);
            }

            var moves = new[] { PlayerInput("MoveHorizontal") };
            // The pill box cannot be rotated during inspection but can be interacted with.
            With(box, ("canRotate", false), ("canInteract", true));
            With(box.gameObject.AddComponent<PillBoxSimulatedMouse>(), ("movementActions", moves));
            foreach (var (day, x) in new[] { ("Monday", -0.06f), ("Tuesday", 0f), ("Wednesday", 0.06f) })
            {
                // The lids are 0.05 m cubes at x -0.06, 0 and 0.06. Their centres sit 0.11 m
                // toward -z, just past the box's face at -0.1, so each lid spans z -0.085 to
                // -0.135.
                var lid = Box($"{day} Lid", box.transform.position + new Vector3(x, 0f, -0.11f), 0.05f);
                lid.transform.SetParent(box.transform, true);
                // The "PillBoxLid" tag must be defined in the project, because Unity throws when
                // assigning an undefined tag.
                lid.tag = "PillBoxLid";
                With(lid.AddComponent<MouseClicker>(), ("movementActions", moves), ("mouseUpEvent", Said($"[pillbox] {lid.name} opened")));
            }

            // The note has no item type.
            var note = Item<Interactable>("Note", new Vector3(0f, 1.7f, -10f), "Read the note", null);
            var text = Anchor("Note Text", note.transform, new Vector3(0f, 0.2f, 0f)).gameObject.AddComponent<TextMeshPro>();
            text.text = "Back at six. M.";
            // The text starts at alpha 0, so it is hidden until a decoration shows it.
            text.alpha = 0f;
            // Fade builds a decoration that shows or hides the text over 0.5 s when its condition
            // holds.
            InWorldText.TextDecoration Fade(InWorldText.TextDecorationCondition when, bool show) => new InWorldText.TextDecoration
                { condition = when, decorator = With(new ToggleDecorator(), ("makeVisible", show), ("fadeDuration", 0.5f)) };
            // The text shows when the flags OnNear or OnLookedAt match (combined with |) and hides
            // on OnFar. The border distance is 4 and the look angles are 20 and 40.
            With(note.gameObject.AddComponent<InWorldText>(), ("display", text), ("borderDistance", 4f), ("borderWidth", 0.5f),
                ("lookAtAngle", 20f), ("lookAwayAngle", 40f)).Decorations = new List<InWorldText.TextDecoration> { Fade(OnNear | OnLookedAt, true), Fade(OnFar, false) };

            // The frame has no parent, so it sits at the world position (-1, 1.7, -7). The photo
            // is created there and parented to it.
            var photo = CarriedOn<Viewable>(Logged(Anchor("Photo Frame", null, new Vector3(-1f, 1.7f, -7f)).gameObject.AddComponent<PutDownSpot>(), "Photo Frame"),
                "Photo", "Look at the photo", null);
            // When viewing ends, the photo goes back to the spot it was picked up from.
            With(photo, ("onViewFinished", Viewable.ViewingFinishedStrategy.ReturnToPickupSpot));
            var viewing = Event("Look at the photo", Log("An old photo of the house."));
            viewing.Conditions.Add(With(new IsViewingPhotoCondition(), ("photoViewer", Object.FindObjectOfType<ViewableViewer>()), ("isViewingThis", photo)));
            Updater(events, viewing);

            // One Cutlery type is shared by the spoon rest, the tray, the spoon and the knife.
            var cutlery = EngineHost.CreateAsset<ItemType>("Cutlery");
            CarriedOn<Pickupable>(Spot("Spoon Rest", new Vector3(-2f, 1.7f, -7f), cutlery), "Spoon", "Pick up the spoon", cutlery);
            var tray = Item<MultiPutDownInteractable>("Tray", new Vector3(-3f, 1.7f, -7f), "Put it on the tray", cutlery);
            var spots = new List<PutDownSpot>();
            // The tray has two spots at x +0.05 and -0.05, each 0.05 m up, and both log under the
            // name "Tray".
            foreach (var x in new[] { 0.05f, -0.05f })
                spots.Add(Logged(Anchor("Tray Spot", tray.transform, new Vector3(x, 0.05f, 0f)).gameObject.AddComponent<PutDownSpot>(), "Tray"));
            With(tray, ("spots", spots));
            // The knife starts on the first tray spot.
            CarriedOn<Pickupable>(spots[0], "Knife", "Pick up the knife", cutlery);
            MusicBox();
        }

        /// <summary>An inspectable with its title and remarks from the "Objects" table; Back puts it back in its place.</summary>
        private static Inspectable Inspected(string name, Vector3 position, string prompt)
        {
            LocalizedString Text(string key) => new LocalizedString(ObjectsTable, key);
            // objectTextLocalized reuses the remarks key, so the overlay text matches the remarks.
            return With(Item<Inspectable>(name, position, prompt, null), ("titleTextLocalized", Text($"{name} title")),
                ("remarksLocalized", Text($"{name} remarks")), ("exitPromptTextLocalized", Text("exit")), ("objectTextLocalized", Text($"{name} remarks")));
        }

        /// <summary>An item to carry, set down on that spot at the start.</summary>
        private static T CarriedOn<T>(PutDownSpot spot, string name, string prompt, ItemType type) where T : Pickupable
        {
            // The item is created at the spot's position and then parented while keeping its world
            // position, so it stays in place and moves with the spot.
            var item = Carried<T>(name, spot.transform.position, prompt, type);
            item.transform.SetParent(spot.transform, true);
            return item;
        }
    }
}
