/*
 * Draws a screen-space proximity dot, fading and sliding it in and out with DOTween. An Animator
 * integer picks its look: 0 when unfocused, and a value from the dot type when focused.
 * InitializeDot stores the blocking layers and that value. UpdateProximityDotPosition moves the
 * dot each frame and applies the inspectable visibility rule. The isShowing, isHiding and
 * hideAndDestroying flags keep tweens from restarting. HideAndDestroyDot fades out and destroys
 * the object.
 */
using Melvilia.Forgotten;
using DG.Tweening;
using Forgotten;
using UnityEngine;
using UnityEngine.UI;

namespace Forgotten {
public class ProximityDotImage : MonoBehaviour
{
    [SerializeField] private Image dotImage;
    [SerializeField] private float fadeDuration = 0.2f;

    [SerializeField] private float moveAmount = 0.05f;
    [SerializeField] private float moveDuration = 0.15f;

    /// <summary>
    /// Pixel margin from each screen edge inside which the dot slides away instead of showing.
    /// </summary>
    [SerializeField] private float edgeValue = 100f;

    [SerializeField] private Animator dotAnimator;

    /// <summary>
    /// Set once by HideAndDestroyDot and never cleared, so later show and hide calls return at
    /// once.
    /// </summary>
    private bool hideAndDestroying;
    private bool isShowing;
    private bool isHiding;
    
    
    private LayerMask visibilityBlockLayers;
    private string proximityDotTypeIntegerName = "ProximityDotType";
    private int proximityDotTypeInteger;
    
    public void InitializeDot(Interactable.DotType dotType, LayerMask visibilityBlockingLayers)
    {
        visibilityBlockLayers = visibilityBlockingLayers;
        
        // Returns before the animator value is set, so it stays 0 and ChangeDot(true) also sets 0.
        if (dotType == Interactable.DotType.None) {
            dotImage.enabled = false;
            return;
        }
        
        // Offset by one so 0 stays free for the unfocused state; a DotType whose value is 2 sets 3
        // when focused.
        proximityDotTypeInteger = (int)dotType + 1;
        // Every dot starts in the unfocused animator state.
        ChangeDot(false);
    }

    public void UpdateProximityDotPosition(Interactable interactable) {
        Vector3 direction = Camera.main.transform.position - interactable.transform.position;
        //Limit the dot activation visibility on to the interactable blocking layers
        if (Physics.Raycast(interactable.transform.position, direction.normalized, out var hit, 
            Mathf.Infinity, visibilityBlockLayers)) {
            
            bool isVisible = GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Camera.main), interactable.InteractableCollider.bounds);
            Vector3 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, interactable.transform.position + interactable.DotOffset);

            // Requires the object in view, a first hit tagged Player, and an interactable that is
            // interactive with its collider enabled.
            if (isVisible && hit.collider.CompareTag("Player") && interactable.IsInteractive && interactable.InteractableCollider.enabled) {
                if (screenPosition.x < 0 + edgeValue || screenPosition.y < 0 + edgeValue
                    || screenPosition.x > Screen.width - edgeValue 
                    || screenPosition.y > Screen.height - edgeValue)
                {
                    HideDotWithMovement();
                }
                else
                {
                    // Same rule as at creation: inspectables that show the focus dot from start,
                    // or were inspected, show only while focused; all others show.
                    var inspectable = interactable as Inspectable;
                    if (inspectable == null)
                    {
                        ShowDot();
                    }
                    else
                    {
                        if (inspectable.ShowFocusDotFromStart || inspectable.HasInspected)
                        {
                            if (inspectable.IsFocussed)
                            {
                                ShowDot();
                            }
                            else
                            {
                                HideDot();
                            }
                        }
                        else
                        {
                            ShowDot();
                        }
                    }
                }
            }
            else {
                HideDot();
            }
            
            // Updated even while hidden, so the next show begins at the current spot.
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
        
        dotImage.DOKill();
        // The dot starts moveAmount below rest and rises to 0 as it fades in.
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
        
        dotImage.DOKill();
        // Fades only and leaves the position unchanged.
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
        // The object is destroyed only when this fade completes.
        dotImage.DOFade(0, fadeDuration).OnComplete(DestroyDot);
        
        hideAndDestroying = true;
    }
    
    public void ChangeDot(bool inFocus)
    {
        // ChangeDot is not gated by the show or hide flags, so it takes effect even while hidden
        // or fading out.
        dotAnimator.SetInteger(proximityDotTypeIntegerName, inFocus ? proximityDotTypeInteger : 0);
    }

    private void DestroyDot() {
        dotImage.DOKill();
        Destroy(gameObject);
    }
}
}
