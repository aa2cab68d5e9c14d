using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FoundationTests : GameTest
    {
        [Fact]
        public void NestedConditionFindsTheButtonOnItsHostsGameObject()
        {
            ConditionComponent component = null;
            var condition = new ButtonPressedCondition();
            EngineHost.Build(() =>
            {
                var go = new GameObject("Start", typeof(Button));
                component = go.AddComponent<ConditionComponent>();
                EngineHost.SetField(component, "condition", condition);
            });

            Assert.Same(component.GetComponent<Button>(), EngineHost.GetField<Button>(condition, "button"));
        }

        [Fact]
        public void AnAssignedFieldIsLeftAlone()
        {
            Button other = null;
            var condition = new ButtonPressedCondition();
            EngineHost.Build(() =>
            {
                other = new GameObject("Other", typeof(Button)).GetComponent<Button>();
                var go = new GameObject("Start", typeof(Button));
                EngineHost.SetField(condition, "button", other);
                EngineHost.SetField(go.AddComponent<ConditionComponent>(), "condition", condition);
            });

            Assert.Same(other, EngineHost.GetField<Button>(condition, "button"));
        }

        [Fact]
        public void AnEmptyListGetsEveryMatchAndAFilledOneIsKept()
        {
            var empty = new AndCondition();
            var filled = new OrCondition();
            var kept = new ConstantCondition();
            ConditionComponent[] components = null;
            EngineHost.Build(() =>
            {
                var go = new GameObject("Conditions");
                components = new[] { go.AddComponent<ConditionComponent>(), go.AddComponent<ConditionComponent>() };
                EngineHost.SetField(components[0], "condition", empty);
                EngineHost.SetField(components[1], "condition", filled);
                EngineHost.GetField<List<ICondition>>(filled, "conditions").Add(kept);
            });

            Assert.Equal(components, EngineHost.GetField<List<ICondition>>(empty, "conditions"));
            Assert.Equal(new ICondition[] { kept }, EngineHost.GetField<List<ICondition>>(filled, "conditions"));
        }

        [Fact]
        public void AGenericFieldIsFilledFromItsOwnGameObject()
        {
            KeySaver<Button> saver = null;
            EngineHost.Build(() =>
            {
                var go = new GameObject("Saved", typeof(Button));
                saver = go.AddComponent<KeySaver<Button>>();
            });

            Assert.Same(saver.GetComponent<Button>(), saver.Target);
        }

        [Fact]
        public void EachSearchStrategyFindsWhereItsCallersLook()
        {
            Probe probe = null;
            Marker self = null, child = null, grandChild = null, parent = null, root = null, cousin = null, closed = null;
            EngineHost.Build(() =>
            {
                root = Marked("Root", null);
                parent = Marked("Parent", root.transform);
                probe = new GameObject("Probe").AddComponent<Probe>();
                probe.transform.SetParent(parent.transform);
                self = probe.gameObject.AddComponent<Marker>();
                child = Marked("Child", probe.transform);
                grandChild = new GameObject("Grandchild").AddComponent<Leaf>();
                grandChild.transform.SetParent(child.transform);
                cousin = new GameObject("Cousin").AddComponent<Branch>();
                cousin.transform.SetParent(root.transform);
                closed = new GameObject("Closed").AddComponent<Hidden>();
                closed.gameObject.SetActive(false);
            });

            Assert.Same(self, probe.self);
            Assert.Same(self, probe.children);
            Assert.Same(grandChild, probe.leaf);
            Assert.Same(child, probe.directChild);
            Assert.Same(self, probe.parents);
            Assert.Same(root, probe.grandParent);
            Assert.Same(cousin, probe.root);
            Assert.Same(closed, probe.scene);
            Assert.Same(probe.transform, probe.selfOrScene);
            Assert.Same(closed, probe.selfOrSceneHidden);
            Assert.Same(self, probe.Backed);
            Assert.Equal(new Marker[] { self, child, grandChild }, probe.all);
        }

        [Fact]
        public void NestedObjectsAreFilledRecursivelyAndCyclesEnd()
        {
            Probe probe = null;
            var node = new Node();
            node.next = new Node { next = node };
            EngineHost.Build(() =>
            {
                probe = new GameObject("Probe").AddComponent<Probe>();
                probe.nodes = new List<Node> { node, null };
            });

            Assert.Same(probe, node.probe);
            Assert.Same(probe, node.next.probe);
        }

        [Fact]
        public void GrabRandomElementsRemovesWhatItYields()
        {
            var words = new List<string> { "a", "b", "c", "d" };

            var grabbed = words.GrabRandomElements().Take(3).ToList();

            Assert.Equal(3, grabbed.Distinct().Count());
            Assert.Single(words);
            Assert.DoesNotContain(words[0], grabbed);
        }

        [Fact]
        public void ShuffleReordersTheArrayItIsGiven()
        {
            Random.InitState(7);
            var numbers = Enumerable.Range(0, 20).ToArray();

            numbers.Shuffle();

            Assert.NotEqual(Enumerable.Range(0, 20), numbers);
            Assert.Equal(Enumerable.Range(0, 20), numbers.OrderBy(n => n));
        }

        private static Marker Marked(string name, Transform parent)
        {
            var marker = new GameObject(name).AddComponent<Marker>();
            marker.transform.SetParent(parent);
            return marker;
        }

        private class Marker : MonoBehaviour { }
        private class Leaf : Marker { }
        private class Branch : Marker { }
        private class Hidden : Marker { }

        private class Node
        {
            [FindComponent(SearchStrategy.Root)] public Probe probe;
            [FindNestedComponents] public Node next;
        }

        private class Probe : ChinchilladaBehaviour
        {
            [FindComponent] public Marker self;
            [FindComponent(SearchStrategy.InChildren)] public Marker children;
            [FindComponent(SearchStrategy.Descendant)] public Leaf leaf;
            [FindComponent(SearchStrategy.DirectChildren)] public Marker directChild;
            [FindComponent(SearchStrategy.Parent)] public Marker parents;
            [FindComponent(SearchStrategy.GrandParent)] public Marker grandParent;
            [FindComponent(SearchStrategy.Root)] public Branch root;
            [FindComponent(SearchStrategy.AnyInScene)] public Hidden scene;
            [FindComponent(SearchStrategy.LocalOrScene)] public Transform selfOrScene;
            [FindComponent(SearchStrategy.LocalOrScene)] public Hidden selfOrSceneHidden;
            [FindComponent(SearchStrategy.Children)] public Marker[] all;
            [FindNestedComponents] public List<Node> nodes;

            [field: FindComponent(SearchStrategy.ThisGameObject)]
            public Marker Backed { get; private set; }
        }
    }
}
