/*
 * Tests of the family tree board and the portrait branches in Phase 1. OpenTree clicks the board
 * and returns the FamilyTree. Members and photo data are read from its private fields, and
 * CutAndDrag performs the player's click-then-drag on a photo. The tree tests check that photo
 * conditions and the select action read the same photo data, that a drop is accepted only on the
 * photo's own branch (checked by slot, position and FMOD paste sounds), and when Finish appears.
 * The portrait tests choose photos through PickPortraits, then check each view's parent, the
 * branch line's growth, shape and widths, and how the branches are hidden and redrawn while
 * Grandma's portrait is dragged.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada;
using Forgotten;
using Forgotten.UI;
using Melvilia.Forgotten;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Scenes;
using Object = UnityEngine.Object;

namespace Tests
{
    public class FamilyTreeTests : GameTest
    {
        private static FamilyTree OpenTree()
        {
            EngineHost.LoadScene("Phase 1");
            // A frame passes after the load and after the click, so the board is active and the
            // FamilyTree can be found.
            EngineHost.Step(Frame);
            EngineHost.Click("Family Tree Board");
            EngineHost.Step(Frame);
            return Object.FindObjectOfType<FamilyTree>();
        }

        private static FamilyPhotoData Photos(FamilyTree tree) => EngineHost.GetField<FamilyPhotoData>(tree, "photoData");

        /// <summary>
        /// Single throws if no member, or more than one, carries the name.
        /// </summary>
        private static FamilyMemberDefinition Member(FamilyTree tree, string name) =>
            EngineHost.GetField<List<FamilyMemberItem>>(tree, "familyMemberItems").Select(i => i.FamilyMemberDefinition).Single(m => m.name == name);

        /// <summary>
        /// Null entries are skipped before matching, because Contains would throw on them.
        /// </summary>
        private static List<string> PasteSounds => EngineHost.FmodStartedEvents.Where(e => e != null && e.Contains("Paste")).ToList();

        private static FamilyMember CutAndDrag(string photo, string target)
        {
            // The pointer click comes before the drag, and the component is read before the drag
            // moves the object. The 1 s run lets the drop's placement or return finish.
            EngineHost.PointerClick(photo);
            var member = GameObject.Find(photo).GetComponent<FamilyMember>();
            EngineHost.DragOnto(photo, target);
            EngineHost.Run(1f);
            return member;
        }

        [Fact]
        public void CollectingAndChoosingPhotosSatisfyTheConditions()
        {
            var tree = OpenTree();
            var photos = Photos(tree);
            var aunt = Member(tree, "Aunt");
            var grandma = Member(tree, "Grandma");
            // Both conditions share the tree's own photo data, so collecting and selecting through
            // it are visible to them.
            var collected = With(new PhotoCollectedCondition(), ("photo", aunt.Photos[0]), ("photoData", photos));
            var selected = With(new PhotoSelectedCondition(), ("familyMember", aunt), ("photoData", photos));
            Assert.False(collected.IsSatisfied());
            photos.Collect(aunt.Photos[0]);
            Assert.True(collected.IsSatisfied());

            // Selecting Grandma's photo for the Aunt does not count as the Aunt's choice. Only the
            // Aunt's own photo does.
            With(new SelectPhotoAction(), ("photo", grandma.Photos[0]), ("familyMember", aunt), ("photoData", photos)).Execute();
            Assert.False(selected.IsSatisfied());
            With(new SelectPhotoAction(), ("photo", aunt.Photos[0]), ("familyMember", aunt), ("photoData", photos)).Execute();
            Assert.True(selected.IsSatisfied());
        }

        [Fact]
        public void APhotoPastedOnItsBranchIsAcceptedWithThePasteSoundOnly()
        {
            OpenTree();
            var photo = CutAndDrag("Grandpa Young", "Grandpa Spot");

            var branch = Find<FamilyMemberBranch>("Grandpa Branch");
            // An accepted drop fills the branch slot, snaps the photo to the branch, and shows its
            // label. It hides the drop spot and plays only the paste sound.
            Assert.Same(photo, branch.FamilyMemberInSlot);
            Assert.Equal(branch.transform.position, photo.transform.position);
            Assert.True(photo.transform.Find("Label").gameObject.activeSelf);
            Assert.Equal(new[] { "event:/UI/Paste Photo" }, PasteSounds);
            Assert.False(Find<Transform>("Grandpa Spot").gameObject.activeInHierarchy);
        }

        [Fact]
        public void APhotoOnAnotherRelativesBranchIsRefusedAndGoesBack()
        {
            OpenTree();
            var start = GameObject.Find("Grandma Young").transform.position;
            // Grandma's photo is dropped on Grandpa's area. Neither slot takes it, it returns to
            // where it started, and only the fail sound plays.
            var photo = CutAndDrag("Grandma Young", "Grandpa Drop Area");

            Assert.Null(Find<FamilyMemberBranch>("Grandma Branch").FamilyMemberInSlot);
            Assert.Null(Find<FamilyMemberBranch>("Grandpa Branch").FamilyMemberInSlot);
            Assert.Equal(start, photo.transform.position);
            Assert.Equal(new[] { "event:/UI/Paste Fail" }, PasteSounds);
        }

        [Fact]
        public void FinishAppearsOnlyWhenEveryVisibleBranchIsFilledAndSavesTheChoices()
        {
            var tree = OpenTree();
            var finish = Find<Button>("Finish Tree").gameObject;
            // The Aunt branch is inactive here, so only Grandma and Grandpa must be filled for
            // Finish to show.
            Assert.False(Find<FamilyMemberBranch>("Aunt Branch").gameObject.activeSelf);
            Assert.False(finish.activeSelf);
            CutAndDrag("Grandma Old", "Grandma Spot");
            Assert.False(finish.activeSelf);
            CutAndDrag("Grandpa Young", "Grandpa Spot");
            Assert.True(finish.activeSelf);

            EngineHost.Click("Finish Tree");
            EngineHost.Step(Frame);
            // Grandma Old is stored as index 1 and Grandpa Young as index 0 of each member's
            // photos.
            Assert.Equal(1, Photos(tree).GetSelectedIndex(Member(tree, "Grandma")));
            Assert.Equal(0, Photos(tree).GetSelectedIndex(Member(tree, "Grandpa")));
            // After finishing, only the two chosen photos remain as FamilyMember objects, and no
            // FamilyMemberComplete exists.
            Assert.Equal(new[] { "Grandma Old", "Grandpa Young" }, Object.FindObjectsOfType<FamilyMember>().Select(p => p.name).OrderBy(n => n));
            Assert.Empty(Object.FindObjectsOfType<FamilyMemberComplete>());
        }

        /// <summary>Picks the portraits' photos through Phase 1's tree; Grandma's portrait.</summary>
        private static FamilyMemberView PickPortraits()
        {
            EngineHost.LoadScene("Phase 1");
            EngineHost.Step(Frame);
            EngineHost.Click("Portraits");
            foreach (var photo in new[] { "Grandma Old", "Mother Young", "Aunt Young" })
            {
                // A frame passes before each click so the next photo choice is ready. Click
                // returns false when the name cannot be clicked.
                EngineHost.Step(Frame);
                Assert.True(EngineHost.Click(photo));
            }
            return Find<FamilyMemberView>("Grandma Portrait");
        }

        /// <summary>
        /// Reads the private line drawer of the named member's portrait branch.
        /// </summary>
        private static ILineDrawer Drawer(string member) => EngineHost.GetField<ILineDrawer>(Find<Branch>(member + " Portrait Branch"), "lineDrawer");

        [Fact]
        public void PickingThePortraitsPhotosSetsUpEachViewUnderItsParent()
        {
            var grandma = PickPortraits();
            EngineHost.Step(Frame);
            // Once every portrait is chosen, the Aunt's photo can no longer be clicked.
            Assert.False(EngineHost.Click("Aunt Young"));

            Assert.Equal("Grandma Old", grandma.GetComponent<Image>().sprite.name);
            Assert.Contains("Photo selected: Grandma - Grandma Old", Logs);
            foreach (var name in new[] { "Mother", "Aunt" })
            {
                var view = Find<FamilyMemberView>(name + " Portrait");
                Assert.Same(grandma, view.ParentView);
                Assert.Equal(name + " Young", view.GetComponent<Image>().sprite.name);
            }
        }

        [Fact]
        public void ABranchGrowsOverItsTimeFromParentToChildCurvedOnXAndThinnerAwayFromGrandma()
        {
            var grandma = PickPortraits();
            EngineHost.Run(0.4f);
            // At 0.4 s the line's end is partway along, between x 670 and 950.
            Assert.InRange(Drawer("Mother").Line.GetAllPositions().Last().x, 670f, 950f);

            EngineHost.Run(0.6f);
            var line = Drawer("Mother").Line;
            var points = line.GetAllPositions();
            // After 1 s the line runs from Grandma's line position to the Mother's, with its
            // middle point as the curve's centre.
            Assert.Equal(new[] { grandma.LinePosition, Find<FamilyMemberView>("Mother Portrait").LinePosition }, new[] { points[0], points[2] });
            Assert.Equal(720f, points[1].x, 1);                     // the curve's 0.8 of the way at the middle
            // The start width is 8 at Grandma's end.
            Assert.Equal(8f, line.startWidth, 2);
            Assert.Equal(3.76f, line.endWidth, 2);                  // 424 of the 600 units at which it is 2
        }

        [Fact]
        public void EveryDragOfGrandmaHidesHerDaughtersBranchesAndFadesTheirNamesAndEveryDropRedrawsThemFromHerNewPlaceAndShowsTheNamesAgain()
        {
            var grandma = PickPortraits();
            EngineHost.Run(1f);
            var branch = Find<Branch>("Mother Portrait Branch");
            // Two different drop places show that each drag and drop repeats the hide and redraw,
            // not just the first.
            foreach (var place in new[] { new Vector2(960f, 300f), new Vector2(400f, 700f) })
            {
                EngineHost.BeginDrag("Grandma Portrait", place);
                EngineHost.Run(1.5f);
                Assert.False(branch.IsShowing);
                // While Grandma is dragged, the Mother branch is hidden and her name's alpha is 0.
                Assert.Equal(0f, Find<TMP_Text>("Mother Name").alpha);

                EngineHost.EndDrag("Grandma Portrait", place);
                EngineHost.Run(1f);
                Assert.True(branch.IsShowing);
                Assert.Equal((Vector3)place, grandma.transform.position);
                // After the drop, the portrait sits at the drop point, the redrawn line starts at
                // its new line position, and the name is fully visible again.
                Assert.Equal(grandma.LinePosition, Drawer("Mother").Line.GetAllPositions()[0]);
                Assert.Equal(1f, Find<TMP_Text>("Mother Name").alpha);
            }
            // Each erase returned the line to its pool once: the pool's next line is another.
            var drawer = Drawer("Mother");
            Assert.NotSame(drawer.Line, EngineHost.GetField<ObjectPoolReference>(drawer, "linePool").Instantiate<DrawLineOverTime>().Line);
        }
    }
}
