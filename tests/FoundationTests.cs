/*
 * Checks that Phase 1 fills fields left empty in the scene by searching the hierarchy on load. The
 * PlayerLook comes from the player's children, and the holder's focus comes from its own object
 * along with the player. The dialogue's UI dispatch is the "Dialogue Canvas", and the postcard
 * returns to its own transform. A second test builds a mug under the holder. The mug's collider
 * comes from a child object, and a child pickup action finds the mug above it and the holder above
 * that.
 */
using Dialogue;
using Example;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Experimental;
using Xunit;

namespace Tests
{
    public class FoundationTests : GameTest
    {
        /// <summary>
        /// Every test starts from a freshly loaded Phase 1.
        /// </summary>
        public FoundationTests() => EngineHost.LoadScene("Phase 1");

        [Fact]
        public void EachSearchStrategyFillsTheFieldsPhase1LeavesOpen()
        {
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
        public void AnItemUnderTheHolderFindsItsChildColliderAndItsPickupActionTheItemAboveAndTheHolderAboveThat()
        {
            var holder = Object.FindObjectOfType<PickupableHolder>();
            var pickup = new PickupAction();
            Pickupable mug = null;
            // The fields are read right after Build returns, so their searches must have run by
            // then.
            EngineHost.Build(() =>
            {
                mug = Scenes.Item<Pickupable>("Mug", holder.transform.position, "Pick up the mug", null);
                mug.transform.SetParent(holder.transform);
                // The handle is a separate child carrying the only collider, so the mug must look
                // below itself to find it.
                new GameObject("Mug Handle", typeof(BoxCollider)).transform.SetParent(mug.transform);
                var action = new GameObject("Pick Up").AddComponent<ActionComponent>();
                action.transform.SetParent(mug.transform);
                action.Action = pickup;
            });

            Assert.Same(mug.transform.Find("Mug Handle").GetComponent<Collider>(), mug.pickupableCollider);
            Assert.Same(mug, EngineHost.GetField<Pickupable>(pickup, "pickupable"));
            Assert.Same(holder, EngineHost.GetField<PickupableHolder>(pickup, "holder"));
        }
    }
}
