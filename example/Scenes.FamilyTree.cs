/*
 * Builds two family-tree scenes from one cached set of photo assets. FamilyPhotos creates the four
 * members and their photos once and keeps them in a static field. FamilyTreeBoard and PortraitTree
 * therefore share one FamilyPhotoData, and photos collected or chosen in one are seen by the
 * other. FamilyMembers reads the members back by position, and FamilyTreeBranch builds a single
 * relative's drop target for the board. The board wires cut-out photo prefabs and branches into a
 * FamilyTree, while the portrait scene chains line drawers into pooled branch drawers for a
 * FamilyTreeView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chinchillada;
using Chinchillada.UI;
using Forgotten;
using Forgotten.UI;
using Melvilia.Forgotten;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The family tree board (a screen overlay): Grandma's two photos and Grandpa's one were collected
        /// before, the Aunt's none, so her branch stays hidden. "Family Tree Board" lays out the uncut photos; clicking one
        /// cuts it out; dragging it onto its relative's spot pastes it; "Finish Tree" shows once every visible branch
        /// holds a photo and records the choices. Key 1 chooses Grandma Old; an event logs once Grandma's photo is collected and chosen.</summary>
        public static FamilyTree FamilyTreeBoard()
        {
            var photoData = FamilyPhotos();
            var (grandma, grandpa, aunt, _) = FamilyMembers(photoData);
            // Collection goes into the shared cached data, so these photos also count as collected
            // in PortraitTree if both scenes run.
            foreach (var photo in grandma.Photos.Concat(grandpa.Photos)) photoData.Collect(photo);
            var photoEvents = new GameObject("Photo Events");
            // Photos[1] is the second photo Grandma was given in FamilyPhotos.
            KeyEvent(photoEvents, "Choose Grandma's photo", KeyCode.Alpha1,
                With(new SelectPhotoAction(), ("photo", grandma.Photos[1]), ("familyMember", grandma), ("photoData", photoData)));
            // Both conditions name Grandma's second photo, which the loop above has already
            // collected, so only its selection is still missing.
            var chosen = Event("Grandma's photo chosen", Log("Grandma's photo is chosen."));
            chosen.Conditions.Add(With(new PhotoCollectedCondition(), ("photo", grandma.Photos[1]), ("photoData", photoData)));
            chosen.Conditions.Add(With(new PhotoSelectedCondition(), ("familyMember", grandma), ("photoData", photoData)));
            Updater(photoEvents, chosen);

            var canvas = UIObject("Family Tree Canvas").AddComponent<Canvas>();
            var tree = UIObject("Family Tree", canvas.transform).AddComponent<FamilyTree>();
            var content = (RectTransform)UIObject("Tree Content", tree.transform).transform;
            var finish = Hidden("Finish Tree", tree.transform).AddComponent<Button>();
            finish.onClick.AddListener(tree.FinishTree);
            // On finish, editing ends and the selected index for Grandma and Grandpa is written to
            // the console; the Aunt, who has no collected photo, is left out.
            var finished = new UnityEvent();
            finished.AddListener(() => tree.EditingFamilyTree(false));
            finished.AddListener(() => Console.WriteLine("[familytree] finished: " + string.Join(", ",
                new[] { grandma, grandpa }.Select(m => $"{m.name} photo {photoData.GetSelectedIndex(m)}"))));
            // One click sets the tree up, starts editing and hides this button, so the setup runs
            // only once.
            var open = UIObject("Family Tree Board", canvas.transform).AddComponent<Button>();
            open.onClick.AddListener(tree.SetupTreeToWork);
            open.onClick.AddListener(() => tree.EditingFamilyTree(true));
            open.onClick.AddListener(() => open.gameObject.SetActive(false));
            var cursor = new GameObject("Simulated Mouse Cursor");
            cursor.SetActive(false);
            cursor.AddComponent<SimulatedMouseCursor>();

            // The uncut photos are built under an inactive parent, so they don't show or update
            // until the tree uses them.
            var prefabs = new GameObject("Family Photo Prefabs");
            prefabs.SetActive(false);
            // Builds one uncut photo. It has a Remains part with its own CanvasGroup and a cutout
            // that holds the FamilyMember for that photo index, a hidden label and a second
            // CanvasGroup. FamilyMemberComplete joins the two parts.
            FamilyMemberComplete Uncut(FamilyMemberDefinition member, int index, float x)
            {
                var uncut = UIObject(member.Photos[index].name + " Photo", prefabs.transform);
                // The uncut photos line up 200 apart at local y 200: Grandma's at x 200 and 400,
                // Grandpa's at 600 and the Aunt's at 800.
                uncut.transform.localPosition = new Vector3(x, 200f);
                var remains = UIObject("Remains", uncut.transform).AddComponent<CanvasGroup>();
                var cutout = UIObject(member.Photos[index].name, uncut.transform);
                var label = Hidden("Label", cutout.transform);
                var photo = Add<FamilyMember>(cutout.transform, ("familyMemberDefinition", member), ("photoIndex", index),
                    ("label", label), ("canvasGroup", cutout.AddComponent<CanvasGroup>()));
                return Add<FamilyMemberComplete>(uncut.transform, ("familyMember", photo), ("remains", remains));
            }
            FamilyMemberItem Item(FamilyMemberDefinition member, params FamilyMemberComplete[] uncut) =>
                With(new FamilyMemberItem(), ("familyMemberDefinition", member), ("familyMemberCompletes", uncut.ToList()));

            // The Aunt still gets an uncut photo and a branch, although her photo is never
            // collected here.
            EngineHost.SetField(tree, "familyMemberItems", new List<FamilyMemberItem>
            {
                Item(grandma, Uncut(grandma, 0, 200f), Uncut(grandma, 1, 400f)),
                Item(grandpa, Uncut(grandpa, 0, 600f)),
                Item(aunt, Uncut(aunt, 0, 800f)),
            });
            // Grandma sits at (800, 800) and Grandpa at (1200, 800) on the top row; the Aunt is
            // centred between them, 200 lower, at (1000, 600).
            FamilyTreeBranch(tree.transform, grandma, new Vector3(800f, 800f));
            FamilyTreeBranch(tree.transform, grandpa, new Vector3(1200f, 800f));
            FamilyTreeBranch(tree.transform, aunt, new Vector3(1000f, 600f));
            EngineHost.SetField(tree, "photoData", photoData);
            EngineHost.SetField(tree, "content", content);
            EngineHost.SetField(tree, "canvas", canvas);
            EngineHost.SetField(tree, "finishButton", finish.gameObject);
            EngineHost.SetField(tree, "finished", finished);
            return tree;
        }

        /// <summary>The portrait tree: Grandma's portrait, draggable, above her daughters'. "Portraits" starts the choice of each
        /// one's photo in turn, one button a photo; then each daughter is joined to her by a branch drawn over 0.8 s by a pooled
        /// line of three points curved on x and thinner away from Grandma. Dragging Grandma erases the branches and fades the
        /// names; dropping her draws them again from where she lies.</summary>
        public static void PortraitTree()
        {
            var prefabs = new GameObject("Portrait Prefabs");
            prefabs.SetActive(false);
            var photoButton = UIObject("Photo Button", prefabs.transform);
            photoButton.AddComponent<Image>();
            var buttonPrefab = photoButton.AddComponent<Button>();
            // A single shared asset: every thickness decorator holds it, so assigning Grandma's
            // transform to it after the portraits are built still reaches all of them.
            var rootReference = EngineHost.CreateAsset<TransformReference>("Portrait Root");
            // Builds one member's drawing chain. A LineRenderer prefab is pooled and drawn with
            // three points, bent by the curve and thinned by distance from the root. The chain is
            // then wrapped in a DrawLineOverTime prefab that has its own pool asset. Each call
            // makes new pools, so every portrait has its own.
            ObjectPoolReference BranchLines(string member)
            {
                var line = new GameObject(member + " Branch Line", typeof(LineRenderer));
                line.transform.SetParent(prefabs.transform);
                var lines = EngineHost.CreateAsset<ObjectPoolReference>(member + " Lines", ("prefab", line));
                var curve = With(new LineCurveDecorator(), ("lineDrawer", With(new UnityLineDrawer(), ("linePool", lines), ("pointCount", 3))),
                    ("lerpX", true), ("curve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.8f), new Keyframe(1f, 1f))));
                // Width runs from 8 at the minimum distance to 2 at the 600 maximum. The
                // daughters' portraits are about 424 from Grandma's (300 across, 300 down), which
                // is inside that range.
                var thickness = With(new LineThicknessDecorator(), ("lineDrawer", curve), ("rootReference", rootReference),
                    ("maxDistanceFromRoot", 600f), ("widthAtMinDistance", 8f), ("widthAtMaxDistance", 2f));
                var overTime = Add<DrawLineOverTime>(Child(prefabs, member + " Branch Drawer").transform, ("settings", new TweenSettings()), ("lineDrawer", thickness));
                return EngineHost.CreateAsset<ObjectPoolReference>(member + " Branches", ("prefab", overTime.gameObject));
            }

            var canvas = UIObject("Portrait Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasGroup>();
            UIObject("Portrait Spot", canvas.transform).transform.position = new Vector3(960f, 300f);
            var photoData = FamilyPhotos();
            var (grandma, _, aunt, mother) = FamilyMembers(photoData);
            var tree = Add<FamilyTreeView>(canvas.transform, ("photoData", photoData));
            // Every portrait, Grandma's included, gets a Branch that uses that member's own pools.
            // Dropping any portrait redraws all branches through the tree, while its drag-start
            // event stays empty.
            FamilyMemberView Portrait(FamilyMemberDefinition member, Vector3 position)
            {
                var node = UIObject(member.name + " Portrait", canvas.transform);
                node.transform.position = position;
                var text = UIObject(member.name + " Name", node.transform).AddComponent<TextMeshProUGUI>();
                // Fades the name to the given alpha and logs the member and value when the fade
                // completes.
                FadeTextAction Fade(float to) => With(new FadeTextAction(), ("text", text), ("targetValue", to),
                    ("onFadeComplete", Said($"[portraits] {member.name}'s name faded to {to}")));
                Add<Branch>(UIObject(member.name + " Portrait Branch", node.transform).transform, ("lineDrawer", With(new PoolBasedLineDrawer(), ("linePool", BranchLines(member.name)))));
                var redraw = new UnityEvent();
                redraw.AddListener(tree.DrawBranches);
                return Add<FamilyMemberView>(node.transform, ("familyMemberDefinition", member), ("headshot", node.AddComponent<Image>()), ("dragStartEvent", new UnityEvent()),
                    ("dragEndEvent", redraw), ("nameFader", With(new TextFader(), ("isShowing", true), ("fadeIn", Fade(1f)), ("fadeOut", Fade(0f)))));
            }
            // Only Grandma is made draggable, and only her transform becomes the thickness root.
            var root = Portrait(grandma, new Vector3(960f, 800f));
            root.gameObject.AddComponent<Draggable>();
            rootReference.Reference = root.transform;
            Portrait(mother, new Vector3(660f, 500f));
            Portrait(aunt, new Vector3(1260f, 500f));
            var selector = UIObject("Photo Selector", canvas.transform);
            Add<PhotoSelectorView>(selector.transform, ("buttonSpawner", With(new PrefabSpawner<Button>(), ("prefab", buttonPrefab), ("parent", selector.transform))));
            var start = UIObject("Portraits", canvas.transform).AddComponent<Button>();
            start.onClick.AddListener(tree.Setup);
            start.onClick.AddListener(() => start.gameObject.SetActive(false));
        }

        private static FamilyPhotoData familyPhotos;

        /// <summary>The family's photo progress, one asset a run as the project holds it: Grandma's two photos, Grandpa's one, the Aunt's
        /// one and the Mother's one, each with its cutout; the Aunt and the Mother are Grandma's daughters.</summary>
        public static FamilyPhotoData FamilyPhotos()
        {
            // Later calls return the same asset instead of making new members, so member objects
            // match across both scenes.
            if (familyPhotos != null) return familyPhotos;
            PhotoDefinition Photo(string name) => EngineHost.CreateAsset<PhotoDefinition>(name, ("cutout", new Sprite { name = name }));
            FamilyMemberDefinition Member(string name, FamilyMemberDefinition parent, params PhotoDefinition[] photos) =>
                EngineHost.CreateAsset<FamilyMemberDefinition>(name, ("presentingName", name), ("parent", parent), ("photos", photos.ToList()));
            var grandma = Member("Grandma", null, Photo("Grandma Young"), Photo("Grandma Old"));
            // The order matters: FamilyMembers reads the keys back by position as Grandma,
            // Grandpa, Aunt, Mother.
            var members = new[] { grandma, Member("Grandpa", null, Photo("Grandpa Young")), Member("Aunt", grandma, Photo("Aunt Young")), Member("Mother", grandma, Photo("Mother Young")) };
            // Each member gets save data keyed "photos_" plus their name, for example
            // "photos_Grandma".
            return familyPhotos = EngineHost.CreateAsset<FamilyPhotoData>("Family Tree Photos", ("saveDatas",
                members.ToDictionary(m => m, m => new MemberSaveData("photos_" + m.name))));
        }

        /// <summary>Grandma, Grandpa, the Aunt and the Mother, as the photo data holds them.</summary>
        public static (FamilyMemberDefinition, FamilyMemberDefinition, FamilyMemberDefinition, FamilyMemberDefinition) FamilyMembers(FamilyPhotoData photos)
        {
            // Keys.ToArray() must yield four members in FamilyPhotos' order; with fewer, the
            // indexing throws.
            var members = EngineHost.GetField<Dictionary<FamilyMemberDefinition, MemberSaveData>>(photos, "saveDatas").Keys.ToArray();
            return (members[0], members[1], members[2], members[3]);
        }

        /// <summary>A relative's branch: its drop area (highlighted under the pointer) with the spot shown while
        /// their photo is dragged, its mask and sketched name, and paste and fail sounds.</summary>
        private static void FamilyTreeBranch(Transform tree, FamilyMemberDefinition member, Vector3 position)
        {
            var name = member.name;
            var branch = UIObject(name + " Branch", tree);
            branch.transform.position = position;
            // Names each part after the member, for example "Grandma Drop Area", and sets whether
            // it starts active.
            GameObject Part(string part, Transform parent, bool active = true)
            {
                var child = UIObject(name + " " + part, parent);
                child.SetActive(active);
                return child;
            }
            // The drop area and the sketched name start active; the area highlight, the Spots
            // group, the spot highlight and the mask start inactive.
            var area = Part("Drop Area", branch.transform);
            var dropArea = Add<FamilyMemberDropArea>(area.transform, ("highlight", Part("Area Highlight", area.transform, false)));
            var spots = Part("Spots", area.transform, false);
            var spot = Part("Spot", spots.transform);
            Add<FamilyMemberSpot>(spot.transform, ("highlight", Part("Spot Highlight", spot.transform, false)));
            AudioSourceComponent PartSound(string part, string eventRef)
            {
                var sound = Part(part, branch.transform).AddComponent<AudioSourceComponent>();
                sound.eventRef = eventRef;
                return sound;
            }
            Add<FamilyMemberBranch>(branch.transform, ("familyMemberDefinitions", new List<FamilyMemberDefinition> { member }),
                ("pasteTransform", branch.transform), ("dropSpots", spots), ("dropArea", dropArea),
                ("mask", Part("Mask", branch.transform, false)), ("sketchName", Part("Sketch", branch.transform)),
                ("audPasteSuccess", PartSound("Paste Sound", "event:/UI/Paste Photo")), ("audPasteFail", PartSound("Fail Sound", "event:/UI/Paste Fail")));
        }
    }
}
