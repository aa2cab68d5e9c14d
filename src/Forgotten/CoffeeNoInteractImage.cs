/*
 * Draws a screen-space dot for a coffee interactable, fading and sliding it in and out with
 * DOTween. InitializeDot must run first so the raycast knows which layers block sight.
 * UpdateProximityDotPosition is then called each frame to move the dot and choose show or hide.
 * The isShowing and isHiding flags stop the same tween from restarting every frame.
 * HideAndDestroyDot fades the dot out, destroys the object and locks out every later show or hide.
 */
using DG.Tweening;
using Forgotten;
using UnityEngine;
using UnityEngine.UI;

namespace Forgotten {
public class CoffeeNoInteractImage : MonoBehaviour
{
    [SerializeField] private Image dotImage;
    [SerializeField] private float fadeDuration = 0.2f;

    [SerializeField] private float moveAmount = 0.05f;
    [SerializeField] private float moveDuration = 0.15f;
    
    /// <summary>
    /// Pixel margin from each screen edge; with 100 on a 1920x1080 screen, an x below 100 or above
    /// 1820 counts as too close to the edge.
    /// </summary>
    [SerializeField] private float edgeValue = 100f;

    /// <summary>
    /// Set once by HideAndDestroyDot and never cleared, so every later show or hide call returns at
    /// once.
    /// </summary>
    private bool hideAndDestroying;
    /// <summary>
    /// After any show or hide call exactly one of these is true, and each one guards its own method
    /// against repeat calls.
    /// </summary>
    private bool isShowing;
    private bool isHiding;
    
    private LayerMask visibilityBlockLayers;
    
    public void InitializeDot(Interactable.DotType dotType, LayerMask visibilityBlockingLayers)
    {
        visibilityBlockLayers = visibilityBlockingLayers;
        
        // The image is disabled and nothing re-enables it, so later show calls only tween an image
        // that is not drawn.
        if (dotType == Interactable.DotType.None) {
            dotImage.enabled = false;
            return;
        }
    }

    public void UpdateProximityDotPosition(Interactable interactable) {
        Vector3 direction = Camera.main.transform.position - interactable.transform.position;
        //Limit the dot activation visibility on to the interactable blocking layers
        if (Physics.Raycast(interactable.transform.position, direction.normalized, out var hit, 
            Mathf.Infinity, visibilityBlockLayers)) {
            
            // Tests the collider bounds rather than the pivot, so an object that is only partly in
            // view still counts as visible.
            bool isVisible = GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Camera.main), interactable.InteractableCollider.bounds);
            Vector3 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, interactable.transform.position + interactable.DotOffset);

            // Only a first hit tagged Player counts as a clear line of sight; any other blocker
            // hides the dot.
            if (isVisible && hit.collider.CompareTag("Player") && interactable.IsInteractive && interactable.InteractableCollider.enabled) {
                // The edge case slides the dot down as it fades, unlike the plain fade used in the
                // other branches.
                if (screenPosition.x < 0 + edgeValue || screenPosition.y < 0 + edgeValue
                                                     || screenPosition.x > Screen.width - edgeValue 
                                                     || screenPosition.y > Screen.height - edgeValue)
                {
                    HideDotWithMovement();
                }
                else if (interactable.WouldBeFocussed)
                {
                   ShowDot();
                }
                else
                {
                    HideDot();
                }
            }
            else {
                HideDot();
            }
            
            // Runs even when the dot is hidden, so the next show starts from an up-to-date spot.
            transform.position = screenPosition;
            
        }
    }
    
    public void ShowDot()
    {
        if (isShowing || hideAndDestroying) {
            return;
        }

        isShowing = true;
        isHiding = false;
        
        // Both the color and the slide tweens are killed before the position is reset, so an
        // unfinished move cannot overwrite it. The dot then rises from moveAmount below rest to 0.
        dotImage.DOKill();
        dotImage.transform.DOKill();
        dotImage.transform.localPosition = new Vector3(0f, -moveAmount);

        dotImage.transform.DOLocalMoveY(y: 0f, moveDuration, false);
        dotImage.DOFade(1, fadeDuration);
    }
    
    public void HideDot()
    {
        if (isHiding || hideAndDestroying) {
            return;
        }
        
        isHiding = true;
        isShowing = false;
        
        // Fades only and leaves the position wherever the last slide put it.
        dotImage.DOKill();
        dotImage.transform.DOKill();
        dotImage.DOFade(0, fadeDuration);
    }
    
    private void HideDotWithMovement()
    {
        if (isHiding || hideAndDestroying) {
            return;
        }

        isHiding = true;
        isShowing = false;
        
        dotImage.DOKill();
        dotImage.transform.DOKill();
        // Starts at rest and sinks by moveAmount while fading out.
        dotImage.transform.localPosition = Vector3.zero;

        dotImage.transform.DOLocalMoveY(y: -moveAmount, moveDuration, false);
        dotImage.DOFade(0, fadeDuration);
    }
    
    public void HideAndDestroyDot() {
        if (hideAndDestroying) {
            return;
        }
        
        dotImage.DOKill();
        // The object is destroyed only when the fade completes, so the dot stays in the scene for
        // fadeDuration.
        dotImage.DOFade(0, fadeDuration).OnComplete(DestroyDot);
        
        hideAndDestroying = true;
    }
    
    private void DestroyDot() {
        // Kills any tweens still targeting the image before its object goes away.
        dotImage.DOKill();
        Destroy(gameObject);
    }
    
}
}
