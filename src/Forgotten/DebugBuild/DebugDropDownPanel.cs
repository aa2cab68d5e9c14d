/*
 * Implements a debug-build-only drop-down panel that slides in from the top edge and offers event,
 * time-scale, timer, cursor and audio controls. Awake deactivates the object outside debug builds.
 * OnEnable and OnDisable push and pop the two toggle inputs with this component as owner. Each
 * frame, Update polls those inputs and refreshes the executing indicator and the running-timer
 * displays. The public methods change the event manager, Time.timeScale and AudioListener
 * directly, and each one updates its own indicator.
 */
using System;
using System.Linq;
using Chinchillada;
using Chinchillada.Foundation;
using DG.Tweening;
using Forgotten.EventSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Forgotten.DebugBuild
{
    public class DebugDropDownPanel : ChinchilladaBehaviour
    {
        #region Constants & Statics

        /// <summary>
        /// These group and tab names are not referenced anywhere in this class's code.
        /// </summary>
        private const string DebugPanelSettingsGroup = "Panel Settings";
        private const string SceneComponentsGroup = "Scene Components Settings";
        private const string InputGroup = "Inputs";
        private const string ItemTab = "Items";
        
        #endregion
        
        
        #region Fields

        /// <summary>
        /// This starts false, and Start calls Close without flipping it, so the first panel toggle
        /// opens the panel.
        /// </summary>
        private bool debugPanelIsOpen;
        
        [SerializeField] 
        private Image debugPanel;
        
        [SerializeField]
        private float panelTransitionSpeedSeconds;
        
        [SerializeField]
        private Color enabledComponentColor;
        
        [SerializeField]
        private Color disabledComponentColor;

        [SerializeField] 
        private CanvasGroup canvasGroup;

        // GROUP - Scene Components
        
        [SerializeField]
        [FindComponent(SearchStrategy.InScene)]
        private EventManager eventManager;

        [SerializeField]
        [FindComponent(SearchStrategy.InScene)]
        private TimersManager timersManager;

        // GROUP - Input
        
        [SerializeField]
        private InputSo[] movementGroup;

        [SerializeField]
        private InputSo togglePanel;

        [SerializeField]
        private InputSo toggleCursorLock;

        // GROUP - Items

        [SerializeField] 
        private Image executingEventsBackground;
        
        [SerializeField]
        private TextMeshProUGUI timescaleText;
        
        /// <summary>
        /// This is the step added or removed per TimescaleUp or TimescaleDown call.
        /// </summary>
        [SerializeField]
        private float timeScaleChangeAmount;

        /// <summary>
        /// When true, the cursor is unlocked and the movement inputs are pushed under this owner;
        /// the next cursor toggle reverses both.
        /// </summary>
        private bool cursorFreed;
        
        /// <summary>
        /// This is cached once in Start, so assigning movementGroup later does not re-enable the
        /// cursor toggle.
        /// </summary>
        bool isMovementGroupNull;

        [SerializeField] 
        private global::TimerDisplay[] timerDisplays;

        [SerializeField] 
        private GameObject toggleMuteCrossTransform;
        #endregion

        
        #region Methods
        
        protected override void Awake()
        {
            base.Awake();

            if (!Debug.isDebugBuild)
            {
                gameObject.SetActive(false);
            }
        }

        void Start()
        {
            isMovementGroupNull = movementGroup == null;
            // Close sets the resting off-screen anchors and makes the panel non-interactable
            // before the first frame.
            Close();
        }

        void OnEnable()
        {
            toggleCursorLock.Push(this);
            togglePanel.Push(this);
        }

        void OnDisable()
        {
            toggleCursorLock.Pop(this);
            togglePanel.Pop(this);
        }

        void Update()
        {
            HandleGUIPanel();
            HandleCursorLock();
            HandleExecutingEventButton();
            HandleTimers();
        }
        
        void HandleGUIPanel()
        {
            // GetButtonUp returns a nullable bool, and a null result counts as not released.
            if (togglePanel.GetButtonUp(this).GetValueOrDefault())
            {
                TogglePanel();
            }
        }

        public void TogglePanel()
        {
            debugPanelIsOpen = !debugPanelIsOpen;

            if (debugPanelIsOpen)
            {
                Open();
            }
            else
            {
                Close();
            }
        }

        void Open()
        {
            canvasGroup.interactable = true;
            DoTransitionTo(0, Ease.OutBounce);
        }

        void Close()
        {
            canvasGroup.interactable = false;
            DoTransitionTo(1, Ease.OutQuart);
        }

        /// <summary>
        /// Target 0 tweens the y anchors to 0.9–1.0, which is the top tenth of the parent. Target 1
        /// tweens them to 1.0–1.1, just above the top edge, so the panel is off screen. The x
        /// anchors stay at 0–1 for full width.
        /// </summary>
        void DoTransitionTo(float target, Ease ease)
        {
            // Both tweens use the rect transform as their target, so this kills any half-finished
            // transition before a new one starts.
            debugPanel.rectTransform.DOKill();

            var anchorTarget = 1.0f + (0.1f * target);
            var anchorBottom = 0.9f + (0.1f * target);
            DOTween.To(() => debugPanel.rectTransform.anchorMax.y, 
                        y => debugPanel.rectTransform.anchorMax = new Vector2(1, y),
                    anchorTarget, panelTransitionSpeedSeconds)
                .SetEase(ease)
                .SetUpdate(true)
                .SetTarget(debugPanel.rectTransform);
            DOTween.To(() => debugPanel.rectTransform.anchorMin.y, 
                        y => debugPanel.rectTransform.anchorMin = new Vector2(0, y),
                    anchorBottom, panelTransitionSpeedSeconds)
                .SetEase(ease)
                .SetUpdate(true)
                .SetTarget(debugPanel.rectTransform);
        }

        void HandleExecutingEventButton()
        {
            // A scene without an event manager leaves the indicator colour untouched.
            if (eventManager == null)
            {
                return;
            }
            
            var executing = eventManager.Executing;
            executingEventsBackground.color =
                executing
                    ? enabledComponentColor
                    : disabledComponentColor;
        }

        public void ToggleExecuting()
        {
            // As in the indicator update, a scene without an event manager has nothing to toggle.
            if (eventManager == null) return;
            eventManager.Executing = !eventManager.Executing;
        }

        void HandleTimescaleText()
        {
            // The label is refreshed only through SetTimescale, so time-scale changes made
            // elsewhere are not shown until the next call here.
            timescaleText.text = $"{Time.timeScale}";
        }

        public void TimescaleDown()
        {
            var target = Time.timeScale - timeScaleChangeAmount;
            SetTimescale(target);
        }

        public void TimescaleUp()
        {
            var target = Time.timeScale + timeScaleChangeAmount;
            SetTimescale(target);
        }

        public void SetTimescale(float timescale)
        {
            // Negative results are clamped. For example, a scale of 0.1 minus a step of 0.25 gives
            // 0, which pauses scaled time.
            Time.timeScale = Mathf.Max(0.0f, timescale);
            HandleTimescaleText();
        }

        void HandleTimers()
        {
            // Every display is hidden first, so slots beyond the number of running timers stay
            // hidden.
            timerDisplays.ForEach(t => t.gameObject.SetActive(false));
            var timers = timersManager
                .Timers
                .Where(t => t.RunState == Timer.State.running)
                .OrderBy(t => t.Duration - t.Current)
                .ToList();
            // With 3 displays and 5 running timers, the 3 timers closest to finishing are shown.
            var numberOfTimersToDisplay = Mathf.Min(timerDisplays.Length, timers.Count);
            for (var i = 0; i < numberOfTimersToDisplay; i++)
            {
                var display = timerDisplays[i];
                var timer = timers[i];
                display.Display(timer);
            }
        }

        void HandleCursorLock()
        {
            if (!toggleCursorLock.GetButtonUp(this).GetValueOrDefault())
            {
                return;
            }

            // Without a movement group, the cursor state is left unchanged and only a warning is
            // logged.
            if (isMovementGroupNull)
            {
                Debug.LogWarning("Cannot toggle cursor lock! Game Manager/Debug is missing the Movement Group field!", this);
                return;
            }

            cursorFreed = !cursorFreed;
            // The true state frees and shows the cursor and pushes the movement
            // inputs with this as owner, taking them for the panel.
            if (cursorFreed)
            {
                movementGroup.Push(this);
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
                movementGroup.Pop(this);
            }
        }

        public void ToggleMuteAudio()
        {
            // AudioListener.pause is read as the current mute state, so the toggle stays in step
            // even if pause was set elsewhere.
            if (AudioListener.pause)
            {
                UnmuteAudio();
            }
            else
            {
                MuteAudio();
            }
        }

        public void MuteAudio()
        {
            AudioListener.pause = true;
            // The cross object is shown only while audio is paused.
            toggleMuteCrossTransform.SetActive(true);
        }

        public void UnmuteAudio()
        {
            AudioListener.pause = false;
            toggleMuteCrossTransform.SetActive(false);
        }
        #endregion
    }
}
