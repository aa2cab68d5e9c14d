/*
 * While a named input button is held, zooms the virtual camera and the pickupable camera to one
 * narrower FOV. It also raises a vignette volume's weight and slows the player. Releasing the
 * button tweens each value back to what Start recorded and restores the player speed. Each
 * transition kills the three running sequences and starts new ones, so reversing mid-zoom
 * continues from the current values.
 */
using DG.Tweening;
using UnityEngine;
using Cinemachine;
using Chinchillada.Foundation;
using UnityEngine.Rendering;

namespace Forgotten
{
    public class PlayerZoom : MonoBehaviour
    {
        [SerializeField] private CinemachineVirtualCamera vCam;
        [SerializeField] private Camera pickupableCam;
        [SerializeField] private string action = "Zoom";
        [SerializeField] private float zoomFov = 40f;
        /// <summary>
        /// Tween durations in seconds for the zoom-in and zoom-out transitions.
        /// </summary>
        [SerializeField] private float zoomInSpeed = 0.35f;
        [SerializeField] private float zoomOutSpeed = 0.25f;
        [SerializeField] private Ease zoomEase = Ease.InOutSine;
        [SerializeField, DefaultAsset("ref_PlayerInput")] private PlayerReferenceAsset playerReference;
        [SerializeField] private PlayerController playerController;
        
        [SerializeField] private float playerSpeedWhenZoomed = 1.8f;
        [SerializeField] private GameObject zoomVignetteCanvas;
        /// <summary>
        /// Volume weights: the value returned to on zoom out and the value reached on zoom in.
        /// </summary>
        [SerializeField] private float vignetteDefaultValue = 0.4f;
        [SerializeField] private float vignetteZoomValue = 1f;
        
        private float normalFov;
        private float normalPickupableFov;
        private bool isZoomedIn = false;
        private bool canZoom = true;
        
        private Sequence zoomSequence;
        private Sequence pickupableZoomSequence;
        private Sequence vignetteSequence;
        
        private float normalPlayerSpeed;
        private Volume vignetteVolume;
        
        public bool CanZoom
        {
            get => canZoom;
            set
            {
                canZoom = value;
                // Disabling zoom while zoomed forces a zoom out; Update then returns early, so
                // holding the button can't zoom again until CanZoom is true.
                if (!canZoom && isZoomedIn)
                {
                    ZoomOut();
                }
            }
        }

        private void Start()
        {
            normalFov = vCam.m_Lens.FieldOfView;
            normalPickupableFov = pickupableCam.fieldOfView;
            // Captured once. Zooming out restores this value and overwrites any speed set
            // elsewhere while zoomed.
            normalPlayerSpeed = playerController.MovementSpeed;
          
            // Found before the canvas is deactivated, since GetComponentInChildren skips inactive
            // objects by default.
            vignetteVolume = zoomVignetteCanvas.GetComponentInChildren<Volume>();
            zoomVignetteCanvas.SetActive(false);
        }

        private void Update()
        {
            if (!canZoom)
            {
                return;
            }

            // The isZoomedIn checks mean tweens start only when the held state changes, not on
            // every frame.
            if (playerReference.Player.GetButton(action))
            {
                if (isZoomedIn)
                {
                    return;
                }

                ZoomIn();
            }
            else
            {
                if (!isZoomedIn)
                {
                    return;
                }

                ZoomOut();
            }
        }

        private void ZoomIn()
        {
            isZoomedIn = true;
            // Sets a fixed speed instead of scaling, so moveSpeedMultiplier still applies on top
            // of it in PlayerController.
            playerController.SetMovementSpeed(playerSpeedWhenZoomed);
            zoomVignetteCanvas.SetActive(true);
            
            // Killing the running sequences stops a half-finished zoom out, and with it its
            // pending canvas hide, from running on after zoom in starts.
            zoomSequence.Kill();
            pickupableZoomSequence.Kill();
            vignetteSequence.Kill();
            
            zoomSequence = DOTween.Sequence();
            pickupableZoomSequence = DOTween.Sequence();
            vignetteSequence = DOTween.Sequence();
            
            // DOTween.To reads the start value when the tween begins. For example, releasing
            // halfway through a zoom-in from 60 to 40 tweens from about 50 back to 60 over the
            // full zoom-out duration.
            zoomSequence.Append(DOTween.To(() => vCam.m_Lens.FieldOfView,
                    value => vCam.m_Lens.FieldOfView = value,
                    zoomFov,
                    zoomInSpeed)
                .SetEase(zoomEase));

            // The pickupable camera zooms to the same zoomFov but later returns to its own
            // recorded FOV.
            pickupableZoomSequence.Append(DOTween.To(() => pickupableCam.fieldOfView,
                    value => pickupableCam.fieldOfView = value,
                    zoomFov,
                    zoomInSpeed)
                .SetEase(zoomEase));
            
            vignetteSequence.Append(DOTween.To(() => vignetteVolume.weight,
                    value => vignetteVolume.weight = value,
                    vignetteZoomValue,
                    zoomInSpeed)
                .SetEase(zoomEase));
            
        }

        private void ZoomOut()
        {
            isZoomedIn = false;
            playerController.SetMovementSpeed(normalPlayerSpeed);
            
            zoomSequence.Kill();
            pickupableZoomSequence.Kill();
            vignetteSequence.Kill();
            
            zoomSequence = DOTween.Sequence();
            pickupableZoomSequence = DOTween.Sequence();
            vignetteSequence = DOTween.Sequence();
            
            zoomSequence.Append(DOTween.To(() => vCam.m_Lens.FieldOfView,
                    value => vCam.m_Lens.FieldOfView = value,
                    normalFov,
                    zoomOutSpeed)
                .SetEase(zoomEase));

            pickupableZoomSequence.Append(DOTween.To(() => pickupableCam.fieldOfView,
                    value => pickupableCam.fieldOfView = value,
                    normalPickupableFov,
                    zoomOutSpeed)
                .SetEase(zoomEase));
            
            vignetteSequence.Append(DOTween.To(() => vignetteVolume.weight,
                    value => vignetteVolume.weight = value,
                    vignetteDefaultValue,
                    zoomOutSpeed)
                .SetEase(zoomEase));
            
            // The vignette canvas is hidden only when the fade back finishes. A zoom in that kills
            // the sequence first keeps this callback from running.
            vignetteSequence.OnComplete(() =>
            {
                zoomVignetteCanvas.SetActive(false);
            });

        }

    }
}
