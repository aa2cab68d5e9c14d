/*
 * Runs the main menu. Start resumes audio, resets the time scale, opens the blink animation and
 * sets the cursor to match the current input mode. The OnInputChanged subscription keeps the
 * cursor in sync afterwards, and OnDisable removes it. Public methods fade canvas groups with
 * shared tween parameters. StartGame and QuitGame first close the eyes, and a coroutine waits for
 * the closed state before loading the start scene or quitting.
 */
using System.Collections;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Audio;
using Chinchillada.Foundation;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Forgotten.EventSystem;
using UnityEngine.SceneManagement;
using UnityEngine;
using Cinemachine;

namespace Melvilia.Forgotten {

    public class MainMenuController : ChinchilladaBehaviour {

        /// <summary>
        /// SceneManager.LoadScene loads this scene by name, so it must be in the build's scene
        /// list.
        /// </summary>
        [SerializeField] [ScenePicker] private string startScene = "Phase 1";
        [SerializeField] private ActionComponent toggleCursorOnAction;
        [SerializeField] private ActionComponent toggleCursorOffAction;
        [SerializeField] [FindComponent] private Animator blinkAnimator;

        [SerializeField] private TweenParams fadeCanvasParams;

        [SerializeField] private InputMode inputMode;

        /// <summary>
        /// The parameter is hashed once here so that each SetBool call avoids hashing the string
        /// again.
        /// </summary>
        private static readonly int IsOpeningEyes = Animator.StringToHash("isOpeningEyes");
        private Rewired.ControllerType currentControllerType;
        private int menuSceneIndex;

        private void Start() {
            AudioManager._instance.UnPauseAll();
            // Time.timeScale is set back to 1 in case it was left at another value, so that
            // time-scaled animation and tweens run in the menu.
            Time.timeScale = 1f;
            blinkAnimator.SetBool(IsOpeningEyes, true);
            // Applies the cursor state once for the current mode, because the event subscribed
            // below fires only on later changes.
            CheckInput();
            inputMode.OnInputChanged += InputChanged;
        }

        private void InputChanged(InputMode.Mode mode) {
            // Force desired cursor state
            if (mode == InputMode.Mode.Gamepad) {
                toggleCursorOffAction.Execute();
            }
            else {
                toggleCursorOnAction.Execute();
            }
        }

        private void CheckInput() {
            if (inputMode.ActiveMode == InputMode.Mode.Gamepad) {
                toggleCursorOffAction.Execute();
            }
            else {
                toggleCursorOnAction.Execute();
            }
        }

        private void OnDisable() {
            // KillAll stops every active DOTween tween, not only this menu's, and the false
            // argument means none of them is completed first.
            DOTween.KillAll(false);
            inputMode.OnInputChanged -= InputChanged;
        }

        public void FadeInCanvas(CanvasGroup canvasGroup) {
            // The object is activated before the tween so the fade is visible; the alpha animates
            // from its current value up to 1.
            canvasGroup.gameObject.SetActive(true);
            canvasGroup.DOFade(1f, fadeCanvasParams.duration).ApplyParams(fadeCanvasParams);
        }
        
        public void FadeOutCanvas(CanvasGroup canvasGroup) {
            // The object is deactivated only in OnComplete so it stays visible while fading. If
            // the tween is killed first, for example by KillAll in OnDisable, the object stays
            // active.
            canvasGroup.DOFade(0f, fadeCanvasParams.duration).ApplyParams(fadeCanvasParams).OnComplete(() => {
                canvasGroup.gameObject.SetActive(false);
            });
        }
    

        public void StartGame() {
            StartCoroutine(CloseEyesThen(() => SceneManager.LoadScene(startScene)));
        }

        public void QuitGame() {
            StartCoroutine(CloseEyesThen(Application.Quit));
        }

        /// <summary>
        /// Starts the eye-closing animation and blink audio without waiting for the eyes to close
        /// or running anything afterwards.
        /// </summary>
        public void CloseEyes()
        {
            blinkAnimator.SetBool(IsOpeningEyes, false);
            AudioManager._instance.BeginBlink();
        }
        
        private IEnumerator CloseEyesThen(System.Action action) {
            blinkAnimator.SetBool(IsOpeningEyes, false);
            AudioManager._instance.BeginBlink();
            
            // The first check compares the current state's tag. The loop then polls the state name
            // once per frame. Because the yield comes after each check, the action runs one frame
            // after the name first matches.
            var eyesAreClosed = blinkAnimator.GetCurrentAnimatorStateInfo(0).tagHash == Animator.StringToHash("EyesAreClosed");
            while (!eyesAreClosed) {
                eyesAreClosed = blinkAnimator.GetCurrentAnimatorStateInfo(0).IsName("EyesAreClosed");

                yield return null;
            }
            
            action();
        } 

        /// <summary>
        /// Loads the start scene at once, without the blink that StartGame waits for.
        /// </summary>
        private void LoadStartScene()
        {
            SceneManager.LoadScene(startScene);
        }
        
    }

}
