/*
 * Runs the on-screen inspection of an Inspectable object. StartDisplaying hides the world UI,
 * pushes this canvas onto the input actions, fills prompts and texts and starts DoShow. After the
 * object's MoveDelay, DoShow either displays the object in place or reparents it and tweens it to
 * its held pose. CurrentState decides what Update does each frame: Acquiring retargets the tweens,
 * Displaying handles cursor mode, rotation, overlay and exit, and DisplayingOverlay handles only
 * the overlay and scrolling. StopDisplaying enters Releasing and applies one of four finish
 * strategies; only FinishDisplaying pops the inputs pushed in LockInputs and returns the state to
 * Inactive.
 */
using System;
using Chinchillada.Foundation;
using DG.Tweening;
using Febucci.UI;
using Forgotten;
using Forgotten.EventSystem;
using Rewired;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class InspectableCanvas : ChinchilladaBehaviour
    {
        /// <summary>
        /// Phases of one inspection: Inactive, then Acquiring (or straight to Displaying when the
        /// object is not moved), FadingInBackdrop, Displaying and DisplayingOverlay back and forth,
        /// Releasing, and Inactive again; only Acquiring, Displaying and DisplayingOverlay have
        /// per-frame work in Update.
        /// </summary>
        public enum State
        {
            Inactive,
            Acquiring,
            FadingInBackdrop,
            Displaying,
            DisplayingOverlay,
            Releasing
        }

        [Header("General")]
        [SerializeField]
        private ProximityDotCanvas proximityDotCanvas;
        [SerializeField]
        private GameObject textOverlayGO;
        /// <summary>
        /// Chooses whether RotateInspectable turns the object about world axes or about its own
        /// local axes.
        /// </summary>
        [SerializeField]
        private bool rotateWorldSpace;
        [SerializeField]
        private Animator blurAnimator;
        [SerializeField]
        [FindComponent]
        private InteractionFocus interactionFocus;
        [SerializeField]
        [FindComponent]
        private PlayerZoom playerZoom;
        [SerializeField]
        private CollectManager collectManager;
        [SerializeField]
        private ScrollRect scrollRect;
        /// <summary>
        /// If left unassigned in the inspector, Start looks one up in the scene; the cursor,
        /// rotation and scroll logic read its ActiveMode every frame.
        /// </summary>
        [SerializeField]
        private InputMode inputMode;
        
        
        [Header("Cursor")]
        [SerializeField]
        private PlayerCursorHandler playerCursor;
        [SerializeField]
        private ActionComponent toggleCursorOnAction;
        [SerializeField]
        private ActionComponent toggleCursorOffAction;
        [SerializeField]
        private SimulatedMouseCursor simulatedMouseCursor;

        [Header("Control Prompts")] 
        [SerializeField]
        private GameObject backPrompt;
        [SerializeField]
        private GameObject rotatePrompt;
        [SerializeField]
        private GameObject TextOverlayPrompt;
        [SerializeField]
        private GameObject interactPrompt;
        [SerializeField]
        private GameObject flipPagesPrompt;

        [Header("Texts")] 
        [SerializeField]
        private TMP_Text backPromptText;
        [SerializeField]
        private TMP_Text remarksText;
        [SerializeField]
        private TMP_Text titleText;
        [SerializeField]
        private TMP_Text overlayText;
        

        [Header("Controls")] 
        [SerializeField]
        private InputSo[] movementActions;
        [SerializeField]
        private InputSo[] exitActions;
        /// <summary>
        /// Degrees per second along the normalized rotation direction, so diagonal input turns no
        /// faster than input on a single axis.
        /// </summary>
        [SerializeField]
        private float rotateSpeed = 300f;
        [SerializeField]
        private InputSo rotateHorizontalAction;
        [SerializeField]
        private InputSo rotateVerticalAction;
        [SerializeField]
        private InputSo toggleTextOverlayAction;
        [SerializeField]
        private InputSo scrollAction;

        // Movement tweakables
        [Header("Movement Tweakables")]
        [SerializeField]
        private TweenParams tweenParams;

        /// <summary>
        /// Assigned in StartDisplaying and kept after the inspection ends; it is null until the
        /// first StartDisplaying call.
        /// </summary>
        private Inspectable inspectable;
        /// <summary>
        /// ToggleTextOverlay flips this and HideTextOverlay clears it; exit input closes the
        /// overlay only while it is true.
        /// </summary>
        private bool isOverlayTextShown;
        private bool isInspecting;
        private bool canRotate;
        private bool canInteract;
        private bool useSimulatedMouse;
        /// <summary>
        /// Recomputed every scrolling frame from the two serialized speeds below, depending on
        /// whether a gamepad is the active input mode.
        /// </summary>
        private float scrollSpeed;
        [SerializeField]
        private float controllerScrollSpeed = 1f;
        [SerializeField]
        private float mouseScrollSpeed = 5f;
        
        private Mouse mouse;
        private PlayerController playerController;
        
        /// <summary>
        /// Kept so UpdateAcquiring can retarget the running move and rotate tweens while the object
        /// is travelling to its held pose.
        /// </summary>
        private Tweener inspectMoveTween;
        private Tweener inspectRotateTween;

        public bool IsInspecting => isInspecting;
        public PlayerZoom PlayerZoom => playerZoom;

        // Statemachine
        public State CurrentState { get; private set; }
        
        public virtual void OnDisable()
        {
            inspectable.DOKill();
        }
        
        /// <summary>
        /// Clears every prompt and text so nothing shows before the first inspection, then caches
        /// the Rewired mouse, the player controller and, if unassigned, the InputMode.
        /// </summary>
        private void Start()
        {
            HideInputText();
            HideRemarksText();
            HideTitleText();
            HideTextOverlay();

            mouse = ReInput.controllers.Mouse;
            playerController = FindFirstObjectByType<PlayerController>();

            if (inputMode == null)
            {
                inputMode = FindAnyObjectByType<InputMode>();
            }

        }

        /// <summary>
        /// FadingInBackdrop, Releasing and Inactive get no per-frame work here; tween callbacks and
        /// StopDisplaying move those states on.
        /// </summary>
        private void Update()
        {
            // Statemachine
            switch (CurrentState)
            {
                case State.Acquiring:
                    UpdateAcquiring();
                    break;
                case State.Displaying:
                    UpdateDisplaying();
                    break;
                case State.DisplayingOverlay:
                    UpdateDisplayingOverlay();
                    break;
            }
        }

        /// <summary>
        /// Sets the state directly, without any of the entry work that StartDisplaying or
        /// ToggleTextOverlay performs.
        /// </summary>
        public void ChangeCurrentState(State state)
        {
            CurrentState = state;
        }

        /// <summary>
        /// The held pose may move while the object is in flight, so each frame both tweens are
        /// pointed at the current target and given only the remaining time. For example, a 1 s
        /// tween 0.4 s in restarts from the current value toward the new target with 0.6 s left, so
        /// the arrival time stays the same.
        /// </summary>
        private void UpdateAcquiring()
        {
            var remainingDuration = inspectMoveTween.Duration(true) - inspectMoveTween.Elapsed(true);
            inspectMoveTween.ChangeEndValue(inspectable.HeldPosition, remainingDuration, true);
            inspectRotateTween.ChangeEndValue(inspectable.HeldRotation, remainingDuration, true);
        }

        /// <summary>
        /// Handles overlay and scrolling first. When rotation or interaction is allowed, it picks
        /// the gamepad setup (system cursor off, simulated mouse on only if both canInteract and
        /// useSimulatedMouse are set) or the visible system cursor with the simulated mouse off.
        /// </summary>
        protected virtual void UpdateDisplaying()
        {
            UpdateDisplayingOverlay();

            if (canRotate || canInteract)
            {
                if (inputMode.ActiveMode == InputMode.Mode.Gamepad)
                {
                    toggleCursorOffAction.Execute();

                    if (canInteract && useSimulatedMouse)
                    {
                        simulatedMouseCursor.EnableMouse();
                    }
                }
                else
                {
                    toggleCursorOnAction.Execute();
                    simulatedMouseCursor.DisableMouse();
                }
            }

            if (canRotate)
            {
                RotateInspectable();
            }

            // Exit works only when the object allows backing out, and it goes through the
            // inspectable's StopInspect rather than calling StopDisplaying here.
            if (inspectable.CannotBackOut == false)
            {
                if (exitActions.GetButtonDown(this) == true)
                {
                    inspectable.StopInspect();
                }
            }
        }

        /// <summary>
        /// Does nothing for objects without a text overlay. Otherwise the toggle button flips the
        /// overlay, and an exit press closes it only while it is shown.
        /// </summary>
        private void UpdateDisplayingOverlay()
        {
            if (inspectable.EnableTextOverlay == false)
            {
                return;
            }

            if (toggleTextOverlayAction.GetButtonDown(this) == true)
            {
                ToggleTextOverlay();
            }

            if (exitActions.GetButtonDown(this) == true && isOverlayTextShown == true)
            {
                ToggleTextOverlay();
            }
                
            // Scroll
            var scrollAxis = scrollAction.GetAxis(this);
            // A null axis means no reading this frame, so scrolling is skipped.
            if (scrollAxis == null)
            {
                return;
            }

            scrollSpeed = inputMode.ActiveMode == InputMode.Mode.Gamepad ? controllerScrollSpeed : mouseScrollSpeed;
            // Adds axis times frame time times speed; for example, axis 1 at 60 fps with the mouse
            // speed of 5 adds about 0.083 to the scrollbar value per frame.
            scrollRect.verticalScrollbar.value += scrollAxis.Value * Time.deltaTime * scrollSpeed;
        }
        
        /// <summary>
        /// Builds a rotation from the two axis readings. A restricted axis contributes 0, and the
        /// horizontal one can be inverted. If the mouse was the last active controller, both are
        /// zeroed unless mouse button 0 is held, so with a mouse the object only turns while
        /// dragging.
        /// </summary>
        private void RotateInspectable()
        {
            var rotateHorizontalVal = rotateHorizontalAction.GetAxis(this);
            var rotateVerticalVal = rotateVerticalAction.GetAxis(this);
            // If either axis has no reading this frame, the object is not rotated at all.
            if (rotateHorizontalVal == null || rotateVerticalVal == null) return;

            var digitalHorizontalRotateValue = 0f;
            if (inspectable.RestrictHorizontalRotation == false)
            {
                digitalHorizontalRotateValue = rotateHorizontalVal.Value;
                if (inspectable.FlipHorizontalRotation == true)
                {
                    digitalHorizontalRotateValue *= -1;
                }
            }

            var digitalVerticalRotateValue = 0f;
            if (inspectable.RestrictVerticalRotation == false)
            {
                digitalVerticalRotateValue = rotateVerticalVal.Value;
            }

            if (mouse != null &&
                rotateHorizontalAction.Player.controllers.GetLastActiveController().type == ControllerType.Mouse &&
                mouse.GetButton(0) == false)
            {
                digitalHorizontalRotateValue = 0;
                digitalVerticalRotateValue = 0;
            }
            
            // Vertical input becomes rotation about X and horizontal input about Y, both negated.
            // Normalizing makes the input (0.2, 0) turn as fast as (1, 0): rotateSpeed × deltaTime
            // degrees, or 5° at 300 and 60 fps. All-zero input stays zero.
            var rotationAxes = new Vector3(-digitalVerticalRotateValue, -digitalHorizontalRotateValue).normalized * Time.deltaTime * rotateSpeed;
            inspectable.transform.Rotate(rotationAxes, rotateWorldSpace ? Space.World : Space.Self);

        }

        /// <summary>
        /// Entry point of an inspection: turns off interaction focus, zoom and footsteps, hides the
        /// cursor, proximity dots and collection UI, stores the flags, pushes the inputs, fills
        /// prompts and texts, then starts DoShow. CurrentState is not changed here; it keeps its
        /// previous value until DoShow's delay has passed.
        /// </summary>
        public void StartDisplaying(Inspectable inspectable, bool canRotate, bool canInteract, bool canFlipPages, bool useSimulatedMouse, string exitHint,  string title, string remarks, string objectText)
        {
            interactionFocus.InteractionOn = false;
            playerZoom.CanZoom = false;

            isInspecting = true;
            playerController.MuteFootsteps = true;

            this.inspectable = inspectable;

            playerCursor.HideCursor();
            proximityDotCanvas.HideDots();
            
            collectManager.HideCollectionUI();

            this.canRotate = canRotate;
            this.canInteract = canInteract;
            this.useSimulatedMouse = useSimulatedMouse;

            LockInputs();

            // Show UI elements
            UpdateInputText(canRotate, canInteract, canFlipPages, exitHint);
            UpdateRemarksText(remarks);
            UpdateTitleText(title);
            if (this.inspectable.EnableTextOverlay)
            {
                UpdateTextOverlay(objectText);
            }
            
            // Consume input needed for inspection
            exitActions.ForEach((InputSo action) => { action.Consume(); });
            // The exit, rotate and scroll actions are consumed here; the movement and
            // overlay-toggle actions are pushed in LockInputs but not consumed.
            rotateVerticalAction.Consume();
            rotateHorizontalAction.Consume();
            scrollAction.Consume();

            StartCoroutine(DoShow());
        }

        /// <summary>
        /// Waits the object's MoveDelay. Objects that stay put go straight to Displaying; otherwise
        /// the object is reparented, the state becomes Acquiring and the move, rotate and scale
        /// tweens start. The blur backdrop turns on in both cases.
        /// </summary>
        private System.Collections.IEnumerator DoShow()
        {
            yield return new WaitForSeconds(inspectable.MoveDelay);

            if (inspectable.DontMoveObject)
            {
                CurrentState = State.Displaying;
            }
            else
            {
                inspectable.SetParent();
                CurrentState = State.Acquiring;
            }

            ShowBackdrop();
            if (!inspectable.DontMoveObject)
            {
                StartShowTweening(inspectable.transform);
            }
        }
        
        /// <summary>
        /// Hides the overlay and texts, restores the dots and collection UI, enters Releasing,
        /// turns off both cursors, then ends according to finishStrategy. When dontFinishInspecting
        /// is set, FinishDisplaying is never reached, so the inputs stay pushed, the blur stays on
        /// and the state stays Releasing.
        /// </summary>
        public void StopDisplaying(Inspectable.InspectingFinishedStrategy finishStrategy, bool dontFinishInspecting)
        {
            HideTextOverlay();
            HideTexts();
            
            proximityDotCanvas.ShowDots();
            collectManager.ShowCollectionUI();
            
            CurrentState = State.Releasing;
            
            toggleCursorOffAction.Execute();
            simulatedMouseCursor.DisableMouse();

            switch (finishStrategy)
            {
                case Inspectable.InspectingFinishedStrategy.Deactivate:
                    MoveAwayAndDeactivate(dontFinishInspecting);
                    break;
                case Inspectable.InspectingFinishedStrategy.ReturnAndDeactivate:
                    ReturnAndDeactivate(dontFinishInspecting);
                    break;
                // Disable and Enable finish right after calling MoveBack without waiting on a
                // tween, and unlike the two deactivating strategies they do not re-enable zoom.
                case Inspectable.InspectingFinishedStrategy.Disable:
                    inspectable.MoveBack(false, tweenParams.duration);
                    if(!dontFinishInspecting)
                        FinishDisplaying();
                    break;
                case Inspectable.InspectingFinishedStrategy.Enable:
                    inspectable.MoveBack(true, tweenParams.duration);
                    if(!dontFinishInspecting)
                        FinishDisplaying();
                    break;
                // Any other enum value throws ArgumentOutOfRangeException after the state has
                // already been set to Releasing.
                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Tweens the object to the DeactivateTransform pose at its current scale. Only on
        /// completion does it deactivate the object through FinishDisplaying(true) and allow
        /// zooming again.
        /// </summary>
        private void MoveAwayAndDeactivate(bool dontFinishInspecting)
        {
            TweenTo(inspectable.DeactivateTransform.position, inspectable.DeactivateTransform.rotation.eulerAngles, inspectable.transform.localScale)
                .OnComplete(() =>
                {
                    if (dontFinishInspecting)
                    {
                        return;
                    }

                    FinishDisplaying(true);
                    playerZoom.CanZoom = true;
                });
        }

        /// <summary>
        /// Same completion logic as MoveAwayAndDeactivate, but the motion comes from the
        /// inspectable's MoveBackSequence.
        /// </summary>
        private void ReturnAndDeactivate(bool dontFinishInspecting)
        {
            inspectable.MoveBackSequence(tweenParams.duration)
                .OnComplete(() =>
                {
                    if (dontFinishInspecting)
                    {
                        return;
                    }

                    FinishDisplaying(true);
                    playerZoom.CanZoom = true;
                });
        }
        
        private void HideTexts()
        {
            HideInputText();
            HideRemarksText();
            HideTitleText();
        }

        /// <summary>
        /// Pops every input pushed in LockInputs, deactivates the object on request, clears the
        /// blur and returns to Inactive with interaction and footsteps restored. It does not
        /// re-enable zoom itself.
        /// </summary>
        private void FinishDisplaying(bool deactivate = false)
        {
            UnlockInputs();

            if (deactivate == true)
            {
                inspectable.gameObject.SetActive(false);
            }

            HideBackdrop();
            
            // Final statemachine change
            CurrentState = State.Inactive;
            isInspecting = false;
            interactionFocus.InteractionOn = true;
            playerController.MuteFootsteps = false;
        }

        /// <summary>
        /// Starts three tweens of equal duration: world position to HeldPosition, local rotation to
        /// HeldRotation and scale to InspectScale. When the rotation tween completes, the state
        /// becomes FadingInBackdrop, and 0.15 s later it becomes Displaying.
        /// </summary>
        private void StartShowTweening(Transform viewTransform)
        {
            var duration = tweenParams.duration;

            inspectMoveTween = viewTransform.DOMove(inspectable.HeldPosition, duration)
                .ApplyParams(tweenParams);
            
            inspectRotateTween = viewTransform.DOLocalRotate(inspectable.HeldRotation, duration)
                .ApplyParams(tweenParams)
                .OnComplete(() =>
                {
                    CurrentState = State.FadingInBackdrop;

                    Wait().OnComplete(() =>
                    {
                        // If something else changed the state during the 0.15 s wait, for example
                        // StopDisplaying setting Releasing, the switch to Displaying is skipped.
                        if (CurrentState == State.FadingInBackdrop)
                        {
                            CurrentState = State.Displaying;
                            playerZoom.CanZoom = false;

                            // When ResetParentOnPutDown is false, the parent set in DoShow is
                            // reset as soon as display begins; otherwise this method leaves it in
                            // place.
                            if (!inspectable.ResetParentOnPutDown)
                            {
                                inspectable.ResetParent();
                            }
                        }
                    });
                });

            // Scale
            viewTransform.DOScale(inspectable.InspectScale, duration)
                .ApplyParams(tweenParams);
        }

        /// <summary>
        /// Passes the remarks to the Febucci TextAnimator on the same object rather than setting
        /// the TMP text directly.
        /// </summary>
        public void UpdateRemarksText(string remarks)
        {
            remarksText.GetComponent<TextAnimator>().SetText(remarks, false);
        }

        private void HideRemarksText()
        {
            remarksText.GetComponent<TextAnimator>().SetText("", true);
        }
        
        private void UpdateTitleText(string title)
        {
            titleText.text = title;
        }
        
        private void HideTitleText()
        {
            titleText.text = "";
        }

        public void UpdateTextOverlay(string text)
        {
            overlayText.text = text;
        }
        
        /// <summary>
        /// Resets the scrollbar to 1 on every open or close, flips visibility and switches between
        /// DisplayingOverlay and Displaying. Because Update does no rotation or exit handling in
        /// DisplayingOverlay, the object can't be turned or exited while the overlay is up.
        /// </summary>
        private void ToggleTextOverlay()
        {
            scrollRect.verticalScrollbar.value = 1;
            isOverlayTextShown = !isOverlayTextShown;
            textOverlayGO.SetActive(isOverlayTextShown);
            CurrentState = isOverlayTextShown ? State.DisplayingOverlay : State.Displaying;
        }

        /// <summary>
        /// Unlike ToggleTextOverlay, this leaves CurrentState untouched; StopDisplaying sets
        /// Releasing right after calling it.
        /// </summary>
        private void HideTextOverlay()
        {
            textOverlayGO.SetActive(false);
            isOverlayTextShown = false;
        }

        /// <summary>
        /// The back prompt shows only when the object allows backing out, and the overlay prompt
        /// only when the object has a text overlay; exitHint becomes the back prompt's label.
        /// </summary>
        private void UpdateInputText(bool canRotate, bool canInteract, bool canFlipPages, string exitHint)
        {
            backPromptText.text = exitHint;
            backPrompt.SetActive(!inspectable.CannotBackOut);
            rotatePrompt.SetActive(canRotate);
            TextOverlayPrompt.SetActive(inspectable.EnableTextOverlay);
            interactPrompt.SetActive(canInteract);
            flipPagesPrompt.SetActive(canFlipPages);
        }

        private void HideInputText()
        {
            backPrompt.SetActive(false);
            rotatePrompt.SetActive(false);
            TextOverlayPrompt.SetActive(false);
            interactPrompt.SetActive(false);
            flipPagesPrompt.SetActive(false);
        }

        /// <summary>
        /// Pushes this canvas onto every movement, exit, rotate, overlay and scroll action, which
        /// are later read with this canvas passed as the argument. UnlockInputs pops exactly the
        /// same set, so an action added to one list must be added to the other.
        /// </summary>
        private void LockInputs()
        {
            movementActions.ForEach((InputSo action) => { action.Push(this); });
            exitActions.ForEach((InputSo action) => { action.Push(this); });
            rotateVerticalAction.Push(this);
            rotateHorizontalAction.Push(this);
            toggleTextOverlayAction.Push(this);
            scrollAction.Push(this);
        }

        private void UnlockInputs()
        {
            movementActions.ForEach((InputSo action) => { action.Pop(this); });
            exitActions.ForEach((InputSo action) => { action.Pop(this); });
            rotateVerticalAction.Pop(this);
            rotateHorizontalAction.Pop(this);
            toggleTextOverlayAction.Pop(this);
            scrollAction.Pop(this);
        }
        
        /// <summary>
        /// An empty sequence with a 0.15 s delay, used only as a timer whose OnComplete fires after
        /// that delay.
        /// </summary>
        private Sequence Wait()
        {
            return DOTween.Sequence().SetDelay(0.15f);
        }

        /// <summary>
        /// The blur backdrop follows the animator's "blur" bool, which HideBackdrop clears in
        /// FinishDisplaying.
        /// </summary>
        private void ShowBackdrop()
        {
            blurAnimator.SetBool("blur", true);
        }

        private void HideBackdrop()
        {
            blurAnimator.SetBool("blur", false);
        }

        /// <summary>
        /// Moves, rotates to world Euler angles and scales the object together over
        /// tweenParams.duration; unlike StartShowTweening, it does not call ApplyParams with
        /// tweenParams.
        /// </summary>
        private Sequence TweenTo(Vector3 position, Vector3 rotation, Vector3 scale)
        {
            return DOTween.Sequence()
                .Append(inspectable.transform.DOMove(position, tweenParams.duration))
                .Join(inspectable.transform.DORotate(rotation, tweenParams.duration))
                .Join(ScaleViewable(scale));
        }

        private Tweener ScaleViewable(Vector3 scale)
        {
            return inspectable.transform.DOScale(scale, tweenParams.duration);
        }
    }
}
