using System.Collections.Generic;
using Chinchillada.Foundation;
using Dialogue;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Experimental;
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
        public void EachSearchStrategyFillsTheFieldsPhase1LeavesOpen()
        {
            EngineHost.LoadScene("Phase 1");
            var player = Find<PlayerController>("Player");
            var holder = Object.FindObjectOfType<PickupableHolder>();
            var postcard = Find<Inspectable>("Postcard");

            Assert.Same(player.GetComponentInChildren<PlayerLook>(), player.PlayerLook);
            Assert.Same(holder.GetComponent<InteractionFocus>(), EngineHost.GetField<InteractionFocus>(holder, "focus"));
            Assert.Same(player, EngineHost.GetField<PlayerController>(holder, "player"));
            Assert.Equal("Dialogue Canvas", EngineHost.GetField<Component>(Find<DialogueInstance>("Dialogue"), "uiDispatch").name);
            Assert.Same(postcard.transform, EngineHost.GetField<Transform>(postcard, "returnTransform"));
        }

        [Fact]
        public void APickupActionFindsItsItemAboveAndTheHolderAboveThatAndTheItemItsChildCollider()
        {
            var pickup = new PickupAction();
            PickupableHolder holder = null;
            Pickupable cup = null;
            EngineHost.Build(() =>
            {
                holder = new GameObject("Holder").AddComponent<PickupableHolder>();
                cup = new GameObject("Cup").AddComponent<Pickupable>();
                cup.transform.SetParent(holder.transform);
                new GameObject("Cup Collider", typeof(BoxCollider)).transform.SetParent(cup.transform);
                var action = new GameObject("Pick Up").AddComponent<ActionComponent>();
                action.transform.SetParent(cup.transform);
                action.Action = pickup;
            });

            Assert.Same(cup.transform.GetChild(0).GetComponent<Collider>(), cup.pickupableCollider);
            Assert.Same(cup, EngineHost.GetField<Pickupable>(pickup, "pickupable"));
            Assert.Same(holder, EngineHost.GetField<PickupableHolder>(pickup, "holder"));
        }
    }
}
