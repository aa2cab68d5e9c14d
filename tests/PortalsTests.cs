using Forgotten;
using Koenigz.PerfectCulling;
using Portals;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PortalsTests : GameTest
    {
        private readonly PlayerController player;

        public PortalsTests()
        {
            EngineHost.LoadScene("Phase 1");
            player = Object.FindObjectOfType<PlayerController>();
            player.Rotate(Quaternion.Euler(0f, 20f, 0f));
            EngineHost.Run(0.2f);
        }

        /// <summary>Steps the player from 0.1 m before Portal A's plane to 0.1 m past it at that x.</summary>
        private void CrossPortalAPlaneAt(float x)
        {
            player.MoveTo(new Vector3(x, 1f, 11.9f));
            EngineHost.Run(0.1f);
            player.MoveTo(new Vector3(x, 1f, 12.1f));
            EngineHost.Step(Frame);
        }

        [Fact]
        public void WalkingThroughAPortalComesOutOfThePartnerMirrored()
        {
            CrossPortalAPlaneAt(-5.5f);

            // Portal A (-6, 1, 12) facing +z leads to Portal B (-15, 1, -15) facing +x: 0.5 m right and 0.1 m in becomes 0.5 m left and 0.1 m out.
            Assert.Equal(-15.1f, player.transform.position.x, 2);
            Assert.Equal(-14.5f, player.transform.position.z, 2);
            Assert.Equal(290f, player.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void WalkingBesideAPortalAcrossItsPlaneDoesNotTeleport()
        {
            // 4.5 m beside Portal A only the player's 5 m interaction trigger overlaps it.
            CrossPortalAPlaneAt(-1.5f);

            Assert.Equal(-1.5f, player.transform.position.x, 2);
            Assert.Equal(12.1f, player.transform.position.z, 2);
        }

        [Fact]
        public void ThePortalCameraLooksFromBehindThePartnerAsTheMainCameraLooksAtThePortal()
        {
            var head = Camera.main.transform;
            var portal = Find<Portal>("Portal A");
            var portalCamera = portal.GetComponentInChildren<Camera>();

            // The head before Portal A shows as a camera as far out of Portal B's back, turned by the partner's quarter turn.
            var expected = new Vector3(-3f - head.position.z, head.position.y, -9f + head.position.x);
            Assert.True(Vector3.Distance(expected, portalCamera.transform.position) < 0.01f);
            Assert.Equal(head.eulerAngles.y + 270f, portalCamera.transform.eulerAngles.y, 1);
            Assert.True(portalCamera.enabled);
            Assert.Same(portal.PortalRenderer.material.mainTexture, portalCamera.targetTexture);
        }

        [Fact]
        public void LeavingTheCullingVolumeShowsEveryRendererAndComingBackRestoresTheVolume()
        {
            var volume = Object.FindObjectOfType<PerfectCullingVolume>();
            var wall = Find<MeshRenderer>("North Wall");
            wall.enabled = false;

            player.MoveTo(new Vector3(12f, 1f, 0f));
            EngineHost.Step(Frame);
            Assert.False(volume.enabled);
            Assert.True(wall.enabled);

            player.MoveTo(new Vector3(10f, 1f, 0f));
            EngineHost.Step(Frame);
            Assert.True(volume.enabled);
        }
    }
}
