/*
 * Turns the player's distance and view angle toward a piece of world-space text into a set of
 * condition flags, together with focus and interaction events from a parent Interactable. It runs
 * serialized decorators whenever their flags are satisfied. Each Update first refreshes the
 * near/far and looked-at/not-looked-at flags with hysteresis and fires the matching UnityEvents,
 * then walks Decorations and calls each decorator once per time its condition comes true. Focus,
 * unfocus and interact flags arrive through listeners added in OnEnable and removed in OnDisable.
 * Decorators get this component back so they can start coroutines and use FadeText.
 */
using System;
using System.Collections.Generic;
using Melvilia.Forgotten;
using Chinchillada.Foundation;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using Sirenix.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using static Forgotten.InWorldText.TextDecorationCondition;
using TextDecoration = Forgotten.InWorldText.TextDecoration;
using TextDecorationCondition = Forgotten.InWorldText.TextDecorationCondition;

namespace Forgotten
{
    public class InWorldText : ChinchilladaBehaviour {

        /// <summary>
        /// Pairs a condition with the decorator to run. Decorate sets done after running the
        /// decorator and clears it when the condition stops matching, so each entry fires once per
        /// time its condition becomes true.
        /// </summary>
        [Serializable]
        public class TextDecoration {
            public TextDecorationCondition condition;
            public IInWorldTextDecorator decorator;
            public bool done;
        }
        
        /// <summary>
        /// Records which side of a hysteresis band last fired, so the same event is not raised
        /// every frame while the value stays on that side. Neutral means neither side has fired
        /// since OnEnable.
        /// </summary>
        public enum DecorationFiredState {
            Neutral, Negative, Positive
        }
        
        /// <summary>
        /// Bit flags combined in state. A decoration's condition can combine several flags, and all
        /// of them must be set at once for it to run.
        /// </summary>
        [Flags]
        public enum TextDecorationCondition {
            /// <summary>
            /// Zero has no bits, so a decoration with Always matches on every frame. It runs on the
            /// first Update where its done flag is false and, because it never stops matching, it
            /// is never re-armed.
            /// </summary>
            Always = 0,
            OnNear = 1 << 0,
            OnFar = 1 << 2,
            OnLookedAt = 1 << 3,
            OnNotLookedAt = 1 << 4,
            OnFocus = 1 << 5,
            OnUnfocus = 1 << 6,
            OnInteract = 1 << 7,
        }

        [NonSerialized] [OdinSerialize] [FindNestedComponents]
        public List<TextDecoration> Decorations = new List<TextDecoration>();
            
        [SerializeField]
        private TMP_Text display;

        /// <summary>
        /// When set, the far and looked-away flags can only be raised after the matching near or
        /// looked-at flag has been seen at least once.
        /// </summary>
        [SerializeField]
        private bool requirePositiveBeforeNegative;
        
        [SerializeField]
        [FindComponent(SearchStrategy.InScene)]
        private PlayerController player;

        private const string DistanceGroup = "Distance";

        [SerializeField]
        private float borderDistance;

        [SerializeField]
        private float borderWidth;

        private const string AngleGroup = "Angle";

        [SerializeField]
        private float lookAtAngle;

        [SerializeField]
        private float lookAwayAngle;

        private const string InteractableGroup = "Interactable";

        [SerializeField]
        [FindComponent(SearchStrategy.Parent)]
        private Interactable interactable;

        private const string DebugGroup = "Debug";

        [SerializeField]
        private float debugDistance;

        [SerializeField]
        private float debugAngle;

        private TextDecorationCondition state = Always;

        [SerializeField]
        private bool drawGizmos;

        private DecorationFiredState distanceHasFired;

        private DecorationFiredState angleHasFired;

        private const string ChangeSizeOverDistanceGroup = "Change size over distance";

        [SerializeField]
        private bool changeSizeOverDistance;

        [SerializeField]
        private float minSize;

        [SerializeField]
        private float maxSize;

        [SerializeField]
        private float minDistance;

        [SerializeField]
        private float maxDistance;

        private const string shouldScaleTextOnFocusGroup = "Scale text when focused on";

        [SerializeField]
        private bool shouldScaleTextOnFocus = true;

        [SerializeField]
        private TweenParams tweenParams = new TweenParams { duration = 0.3f };

        [SerializeField]
        private float onFocusTextScale = 1.1f;

        /// <summary>
        /// Called by the Interactable's focus event. It swaps OnUnfocus for OnFocus in state so
        /// this class never leaves both set, and grows the text when scaling on focus is enabled.
        /// </summary>
        private void OnFocus() {
            if (shouldScaleTextOnFocus) {
                display.transform.DOScale(onFocusTextScale, tweenParams.duration).SetEase(tweenParams.ease).SetSpeedBased(tweenParams.asSpeed);
            }
            
            SetCondition(ref state, TextDecorationCondition.OnFocus);
            
            UnsetCondition(ref state, TextDecorationCondition.OnUnfocus);

            onFocus?.Invoke();
        }

        private void OnUnfocus() {
            if (shouldScaleTextOnFocus) {
                display.transform.DOScale(1f, tweenParams.duration).SetEase(tweenParams.ease).SetSpeedBased(tweenParams.asSpeed);
            }
            
            SetCondition(ref state, TextDecorationCondition.OnUnfocus);
            
            UnsetCondition(ref state, TextDecorationCondition.OnFocus);

            onUnfocus?.Invoke();
        }

        /// <summary>
        /// The OnInteract flag is only ever added here. Only OnEnable resetting state clears it, so
        /// decorations that need it keep matching after the first interaction.
        /// </summary>
        private void OnInteract() {
            SetCondition(ref state, TextDecorationCondition.OnInteract);

            onInteract?.Invoke();
        }

        private const string EventGroup = "Events";
        
        [SerializeField]
        [Tooltip("This event fires before the delay")]
        private UnityEvent onNear;

        [SerializeField]
        private UnityEvent onFar;

        [SerializeField]
        private UnityEvent onLookAt;

        [SerializeField]
        private UnityEvent onLookAway;

        [SerializeField]
        private UnityEvent onFocus;

        [SerializeField]
        private UnityEvent onUnfocus;
        
        [SerializeField]
        private UnityEvent onInteract;
        
        // Whether positive conditions match

        private TextDecorationCondition triggeredConditions;

        private void OnEnable() {
            if (!interactable.SafeIsUnityNull()) {
                interactable.onFocusEvent.AddListener(OnFocus);
                interactable.onUnfocusEvent.AddListener(OnUnfocus);
                interactable.interactEvent.AddListener(OnInteract);
            }
            
            state = Always;
            distanceHasFired = DecorationFiredState.Neutral;
            angleHasFired = DecorationFiredState.Neutral;
        }

        private void OnDisable() {
            if (!interactable.SafeIsUnityNull()) {
                interactable.onFocusEvent.RemoveListener(OnFocus);
                interactable.onUnfocusEvent.RemoveListener(OnUnfocus);
                interactable.interactEvent.RemoveListener(OnInteract);
            }

            // Kills tweens whose target is the text transform, such as the focus and
            // ScaleDecorator scale tweens, so they stop when the component is disabled.
            display.transform.DOKill();
        }
        
        private void Update() {
            Decorate();
        }
        
        /// <summary>
        /// Order matters here: the distance and angle checks update state before the loop reads it,
        /// so decorators see this frame's flags.
        /// </summary>
        private void Decorate() {
            CheckDistance();

            CheckAngle();
                
            // Accumulates every flag ever set. CheckPositiveBeforeNegative reads it, so a flag
            // raised in this frame only counts from the next frame on.
            triggeredConditions |= state;
            
            foreach (var txtDecorator in Decorations) {
                if (ConditionMatches(state, txtDecorator.condition)) {
                    if (!txtDecorator.done) {
                        txtDecorator.decorator.Decorate(display, this);
                        
                        txtDecorator.done = true;
                    }
                }
                else {
                    // Re-arms the entry, so the decorator runs again when its condition matches on
                    // a later frame.
                    txtDecorator.done = false;
                }
            }
        }

        private void CheckDistance() {
            var dst = display.transform.DistanceTo(player.headPosition);

            debugDistance = dst;

            // The gap between inner and outer is a dead zone. With borderDistance 3 and
            // borderWidth 0.5, near fires below 2.5, far fires above 3.5, and between them nothing
            // changes.
            var inner = borderDistance - borderWidth;
            var outer = borderDistance + borderWidth;

            if (dst < inner && distanceHasFired != DecorationFiredState.Positive) {
                distanceHasFired = DecorationFiredState.Positive;
                
                SetCondition(ref state, OnNear);
                
                UnsetCondition(ref state, OnFar);
                
                onNear?.Invoke();
            }

            if (dst > outer && distanceHasFired != DecorationFiredState.Negative &&
                CheckPositiveBeforeNegative(OnNear)) {
                distanceHasFired = DecorationFiredState.Negative;
                
                SetCondition(ref state, OnFar);
                
                UnsetCondition(ref state, OnNear);
                
                onFar?.Invoke();
            }
            
            if (changeSizeOverDistance) {
                // Maps distance to font size. With minDistance 1, maxDistance 5, minSize 2 and
                // maxSize 6, a distance of 3 gives t 0.5 and size 4. Mathf.Lerp clamps t, so
                // closer than minDistance stays at minSize and beyond maxDistance stays at
                // maxSize.
                var t = (dst - minDistance) / (maxDistance - minDistance);

                var size = Mathf.Lerp(minSize, maxSize, t);

                display.fontSize = size;
            }
        }

        private void CheckAngle() {
            var directionBetween = display.transform.position - player.headPosition.position;

            // Both vectors are unit length, so the dot product is the cosine of the angle between
            // the head's forward direction and the direction to the text.
            var dot = Vector3.Dot(directionBetween.normalized, player.headPosition.forward);

            // The result runs from 0 to 180 degrees: text dead ahead gives 0, text directly behind
            // the head gives 180. As with distance, lookAtAngle and lookAwayAngle form a band (for
            // example 20 and 40) inside which neither flag changes.
            var angle = Mathf.Rad2Deg * Mathf.Acos(dot);

            debugAngle = angle;

            if (angle < lookAtAngle && angleHasFired != DecorationFiredState.Positive) {
                angleHasFired = DecorationFiredState.Positive;
                
                SetCondition(ref state, OnLookedAt);
                
                UnsetCondition(ref state, OnNotLookedAt);
                
                onLookAt?.Invoke();
            }
            
            if (angle > lookAwayAngle && angleHasFired != DecorationFiredState.Negative &&
                CheckPositiveBeforeNegative(OnLookedAt)) {
                angleHasFired = DecorationFiredState.Negative;
                
                SetCondition(ref state, OnNotLookedAt);
                
                UnsetCondition(ref state, OnLookedAt);
                
                onLookAway?.Invoke();            
            }
        }

        private bool CheckPositiveBeforeNegative(TextDecorationCondition condition) {
            return !requirePositiveBeforeNegative || (triggeredConditions & condition) != 0;
        }

        /// <summary>
        /// Tweens only the alpha of the text's color, rebuilding the color from its current value
        /// on each step so the other channels stay as they are. The tween is returned so callers
        /// can chain an OnComplete.
        /// </summary>
        public TweenerCore<float, float, FloatOptions> FadeText(
            TMP_Text txt, float to, float duration, Ease ease) {
            return DOTween
                .To(() => txt.color.a, a => {
                        var c = txt.color;

                        c.a = a;

                        txt.color = c;
                    }, to, duration)
                .SetEase(ease);
        }
        
        /// <summary>
        /// Draws the near radius in green and the far radius in red around the text, plus ray pairs
        /// from the head showing both angles. The rays are rotated about world Y only, so they show
        /// the angles in the horizontal plane.
        /// </summary>
        public void OnDrawGizmosSelected() {
            if (!drawGizmos) {
                return;
            }

            var textPos = display.transform.position;
            
            var cam = player.headPosition.transform;
            var forward = cam.forward;
            var camPos = cam.position;

            Gizmos.color = Color.green;

            Gizmos.DrawWireSphere(textPos, borderDistance - borderWidth);

            var rayDirection = Quaternion.Euler(0, -lookAtAngle, 0) * forward;
            Gizmos.DrawRay(camPos, rayDirection * 2);

            rayDirection = Quaternion.Euler(0, lookAtAngle, 0) * forward;
            Gizmos.DrawRay(camPos, rayDirection * 2);

            Gizmos.color = Color.red;

            Gizmos.DrawWireSphere(textPos, borderDistance + borderWidth);

            rayDirection = Quaternion.Euler(0, -lookAwayAngle, 0) * forward;
            Gizmos.DrawRay(camPos, rayDirection * 2);

            rayDirection = Quaternion.Euler(0, lookAwayAngle, 0) * forward;
            Gizmos.DrawRay(camPos, rayDirection * 2);
        }

        public void Print(string msg) {
            Debug.Log(msg);
        }
        
        /// <summary>
        /// Every bit of cond must be present in state. With state OnNear|OnLookedAt, the condition
        /// OnNear matches but OnNear|OnFocus does not.
        /// </summary>
        private static bool ConditionMatches(TextDecorationCondition state, TextDecorationCondition cond) {
            return (cond & state) == cond;
        }
        
        private static void SetCondition(ref TextDecorationCondition state, TextDecorationCondition condition) {
            state |= condition;
        }

        private static void UnsetCondition(ref TextDecorationCondition state, TextDecorationCondition condition) {
            state &= ~condition;
        }
    }
}
