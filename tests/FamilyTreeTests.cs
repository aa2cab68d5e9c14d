using System.Collections.Generic;
using System.Linq;
using Chinchillada;
using Chinchillada.UI;
using DG.Tweening;
using Forgotten;
using Forgotten.UI;
using Melvilia.Forgotten;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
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
            EngineHost.Step(Frame);
            EngineHost.Click("Family Tree Board");
            EngineHost.Step(Frame);
            return Object.FindObjectOfType<FamilyTree>();
        }

        private static FamilyPhotoData Photos(FamilyTree tree) => EngineHost.GetField<FamilyPhotoData>(tree, "photoData");

        private static FamilyMemberDefinition Member(FamilyTree tree, string name) =>
            EngineHost.GetField<List<FamilyMemberItem>>(tree, "familyMemberItems").Select(i => i.FamilyMemberDefinition).Single(m => m.name == name);

        private static List<string> PasteSounds => EngineHost.FmodStartedEvents.Where(e => e != null && e.Contains("Paste")).ToList();

        private static FamilyMember CutAndDrag(string photo, string target)
        {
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
            var collected = With(new PhotoCollectedCondition(), ("photo", aunt.Photos[0]), ("photoData", photos));
            var selected = With(new PhotoSelectedCondition(), ("familyMember", aunt), ("photoData", photos));
            Assert.False(collected.IsSatisfied());
            photos.Collect(aunt.Photos[0]);
            Assert.True(collected.IsSatisfied());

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
            Assert.False(Find<FamilyMemberBranch>("Aunt Branch").gameObject.activeSelf);
            Assert.False(finish.activeSelf);
            CutAndDrag("Grandma Old", "Grandma Spot");
            Assert.False(finish.activeSelf);
            CutAndDrag("Grandpa Young", "Grandpa Spot");
            Assert.True(finish.activeSelf);

            EngineHost.Click("Finish Tree");
            EngineHost.Step(Frame);
            Assert.Equal(1, Photos(tree).GetSelectedIndex(Member(tree, "Grandma")));
            Assert.Equal(0, Photos(tree).GetSelectedIndex(Member(tree, "Grandpa")));
            Assert.Equal(new[] { "Grandma Old", "Grandpa Young" }, Object.FindObjectsOfType<FamilyMember>().Select(p => p.name).OrderBy(n => n));
            Assert.Empty(Object.FindObjectsOfType<FamilyMemberComplete>());
        }

        /// <summary>Picks the portraits' photos through Phase 1's tree and lets the branches grow; Grandma's portrait.</summary>
        private static FamilyMemberView PickPortraits()
        {
            EngineHost.LoadScene("Phase 1");
            EngineHost.Step(Frame);
            EngineHost.Click("Portraits");
            foreach (var photo in new[] { "Grandma Old", "Mother Young", "Aunt Young" })
            {
                EngineHost.Step(Frame);
                Assert.True(EngineHost.Click(photo));
            }
            EngineHost.Run(1f);
            return Find<FamilyMemberView>("Grandma Portrait");
        }

        [Fact]
        public void PickingThePortraitsPhotosSetsUpTheViewsAndDrawsEachBranchFromParentToChild()
        {
            var grandma = PickPortraits();
            Assert.False(EngineHost.Click("Aunt Young"));

            Assert.Equal("Grandma Old", grandma.GetComponent<Image>().sprite.name);
            Assert.Contains("Photo selected: Grandma - Grandma Old", Logs);
            foreach (var name in new[] { "Mother", "Aunt" })
            {
                var view = Find<FamilyMemberView>(name + " Portrait");
                Assert.Same(grandma, view.ParentView);
                Assert.Equal(name + " Young", view.GetComponent<Image>().sprite.name);
                var points = Find<LineRenderer>(name + " Branch Line(Clone)").GetAllPositions();
                Assert.Equal(new[] { grandma.LinePosition, view.LinePosition }, new[] { points[0], points.Last() });
            }
        }

        /// <summary>A portrait node under the canvas at a position, with its name text and its branch up to its parent:
        /// pooled lines drawn over 0.8 s, three points, curved on x and thinner away from the root.</summary>
        private static FamilyMemberView Node(string name, Transform canvas, Vector3 position, ObjectPoolReference branchLines)
        {
            var node = UIObject(name, canvas);
            node.transform.position = position;
            var text = UIObject(name + " Name", node.transform).AddComponent<TextMeshProUGUI>();
            FadeTextAction Fade(float to) => With(new FadeTextAction(), ("text", text), ("targetValue", to));
            var branch = UIObject(name + " Branch", node.transform).AddComponent<Branch>();
            EngineHost.SetField(branch, "lineDrawer", With(new PoolBasedLineDrawer(), ("linePool", branchLines)));
            var view = node.AddComponent<FamilyMemberView>();
            EngineHost.SetField(view, "nameFader", With(new TextFader(), ("isShowing", true), ("fadeIn", Fade(1f)), ("fadeOut", Fade(0f))));
            EngineHost.SetField(view, "dragStartEvent", new UnityEvent());
            EngineHost.SetField(view, "dragEndEvent", new UnityEvent());
            return view;
        }

        private static (FamilyMemberView root, FamilyMemberView child, FamilyMemberView other) PortraitTree()
        {
            (FamilyMemberView, FamilyMemberView, FamilyMemberView) nodes = default;
            EngineHost.Build(() =>
            {
                var prefabs = new GameObject("Line Prefabs");
                prefabs.SetActive(false);
                var lines = EngineHost.CreateAsset<ObjectPoolReference>("Lines", ("prefab", new GameObject("Line", typeof(LineRenderer))));
                EngineHost.GetField<GameObject>(lines, "prefab").transform.SetParent(prefabs.transform);
                var root = new GameObject("Tree Root");
                var drawer = new UnityLineDrawer();
                EngineHost.SetField(drawer, "linePool", lines);
                EngineHost.SetField(drawer, "pointCount", 3);
                var curve = With(new LineCurveDecorator(), ("lineDrawer", drawer), ("lerpX", true), ("curve", AnimationCurve.Linear(0, 0, 1, 1)));
                var rootReference = EngineHost.CreateAsset<TransformReference>("Root");
                rootReference.Reference = root.transform;
                var thickness = With(new LineThicknessDecorator(), ("lineDrawer", curve), ("rootReference", rootReference),
                    ("maxDistanceFromRoot", 300f), ("widthAtMinDistance", 4f), ("widthAtMaxDistance", 1f));
                var overTime = new GameObject("Branch Line", typeof(DrawLineOverTime)).GetComponent<DrawLineOverTime>();
                overTime.transform.SetParent(prefabs.transform);
                With(overTime, ("settings", With(new TweenSettings(), ("ease", Ease.Linear))), ("lineDrawer", thickness));
                var branchLines = EngineHost.CreateAsset<ObjectPoolReference>("Branch Lines", ("prefab", overTime.gameObject));

                var canvas = UIObject("Portrait Canvas");
                canvas.AddComponent<Canvas>();
                canvas.AddComponent<CanvasGroup>();
                var parent = Node("Grandma Portrait", canvas.transform, Vector3.zero, branchLines);
                parent.gameObject.AddComponent<Image>();
                parent.gameObject.AddComponent<Draggable>();
                nodes = (parent, Node("Mother Portrait", canvas.transform, new Vector3(300f, -300f), branchLines),
                    Node("Uncle Portrait", canvas.transform, new Vector3(-300f, -300f), branchLines));
            });
            var grandma = EngineHost.CreateAsset<FamilyMemberDefinition>("Grandma", ("presentingName", "Grandma"));
            foreach (var node in new[] { nodes.Item2, nodes.Item3 })
            {
                node.Setup(new PhotoSelection(grandma, EngineHost.CreateAsset<PhotoDefinition>("Photo")));
                node.ParentView = nodes.Item1;
            }
            EngineHost.Step(Frame);
            return nodes;
        }

        private static Vector3[] Points(FamilyMemberView node) =>
            EngineHost.GetField<ILineDrawer>(node.GetComponentInChildren<Branch>(), "lineDrawer").Line.GetAllPositions();

        [Fact]
        public void ABranchLineGrowsOverItsTimeAndEndsAtItsEndPoint()
        {
            var (root, child, _) = PortraitTree();
            child.GetComponentInChildren<Branch>().Show(child);
            EngineHost.Run(0.4f);
            var end = Points(child).Last();
            Assert.InRange(end.x, 100f, 200f);

            EngineHost.Run(0.5f);
            var points = Points(child);
            Assert.Equal(root.LinePosition, points[0]);
            Assert.Equal(child.LinePosition, points[2]);
            Assert.Equal((root.LinePosition + child.LinePosition) / 2f, points[1]);
            var line = EngineHost.GetField<ILineDrawer>(child.GetComponentInChildren<Branch>(), "lineDrawer").Line;
            Assert.Equal(4f, line.startWidth, 2);
            Assert.Equal(1f, line.endWidth, 2);
        }

        [Fact]
        public void APooledLineReturnsOnceSoTwoBranchesGetTwoLines()
        {
            var (_, child, other) = PortraitTree();
            var branch = child.GetComponentInChildren<Branch>();
            branch.Show(child);
            branch.Hide();
            branch.Show(child);
            branch.Hide();

            branch.Show(child);
            other.GetComponentInChildren<Branch>().Show(other);
            EngineHost.Run(1f);
            Assert.Equal(2, Object.FindObjectsOfType<DrawLineOverTime>().Length);
            Assert.True(other.GetComponentInChildren<Branch>().IsShowing);
        }

        [Fact]
        public void EveryDragOfGrandmaHidesHerDaughtersBranchesAndFadesTheirNamesAndEveryDropRedrawsThemFromHerNewPlace()
        {
            var grandma = PickPortraits();
            var branch = Find<Branch>("Mother Portrait Branch");
            foreach (var place in new[] { new Vector2(960f, 300f), new Vector2(400f, 700f) })
            {
                EngineHost.BeginDrag("Grandma Portrait", place);
                EngineHost.Run(1.5f);
                Assert.False(branch.IsShowing);
                Assert.Equal(0f, Find<TMP_Text>("Mother Name").alpha);

                EngineHost.EndDrag("Grandma Portrait", place);
                EngineHost.Run(1f);
                Assert.True(branch.IsShowing);
                Assert.Equal((Vector3)place, grandma.transform.position);
                Assert.Equal(grandma.LinePosition, EngineHost.GetField<ILineDrawer>(branch, "lineDrawer").Line.GetAllPositions()[0]);
            }
        }
    }
}
