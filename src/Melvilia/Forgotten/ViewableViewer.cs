/*
 * Holds a viewable at a view anchor in front of the player until an exit input is pressed, then
 * sends it away. StartDisplaying turns interaction off, pushes the exit inputs, shows the
 * formatted hint and tweens the object to the anchor. The state reaches Displaying only when that
 * tween completes. StopDisplaying pops the inputs, clears the hint, and either returns the object
 * to its pickup spot or moves it to the put-away anchor and deactivates it. FinishDisplaying then
 * turns interaction back on and fires the viewable's finished event.
 */
using Chinchillada.Foundation;
using DG.Tweening;
using Forgotten;
using TMPro;
using UnityEngine;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// Holds a Viewable up in front of the player with a hint how to put it down; Back sends it away
    /// by the viewable's finishing strategy.
    /// </summary>
    public class ViewableViewer : ChinchilladaBehaviour
    {
        public enum State
        {
            Inactive,
            Acquiring,
            Displaying,
            Releasing
        }

        [SerializeField]
        private Transform viewPosition;
        [SerializeField]
        private Transform putAwayPosition;
        [SerializeField]
        private TMP_Text hintText;
        [SerializeField]
        private InputSo[] exitActions;
        [SerializeField]
        [FindComponent(SearchStrategy.InScene)]
        private InteractionFocus interactionFocus;
        [SerializeField]
        private TweenParams tweenParams;

        public State CurrentState { get; private set; }

        public Viewable Viewable { get; private set; }

        private void Start() => hintText.text = "";

        private void Update()
        {
            // The exit input counts only in Displaying, so pressing it during the Acquiring or
            // Releasing tweens does nothing.
            if (CurrentState == State.Displaying && exitActions.GetButtonDown(this) == true)
            {
                Viewable.StopViewing();
            }
        }

        public void ChangeCurrentState(State state)
        {
            CurrentState = state;
        }

        /// <summary>
        /// The hint's {0} shows the exit action's name.
        /// </summary>
        public void StartDisplaying(Viewable viewable, string hint)
        {
            Viewable = viewable;
            interactionFocus.InteractionOn = false;
            exitActions.Push(this);
            // The first exit action's name fills {0}, and with no exit actions {0} becomes an
            // empty string. For example, "Press {0} to put down" shows that first action's name in
            // place of {0}.
            hintText.text = string.Format(hint, exitActions.Length > 0 ? exitActions[0].Action : "");

            CurrentState = State.Acquiring;
            var view = viewable.transform;
            // Setting parent this way keeps the world pose, so the tween starts where the object
            // was and leaves it as a child of the view anchor.
            view.parent = viewPosition;
            DOTween.Sequence()
                .Append(view.DOMove(viewPosition.position, tweenParams.duration))
                .Join(view.DORotate(viewPosition.rotation.eulerAngles, tweenParams.duration))
                .Join(view.DOScale(viewable.viewedScale, tweenParams.duration))
                .SetEase(tweenParams.ease)
                .OnComplete(() => CurrentState = State.Displaying);
        }

        public void StopDisplaying(Viewable.ViewingFinishedStrategy finishStrategy)
        {
            // Releasing is set before any tween starts, so Update stops reacting to the exit input
            // at once.
            CurrentState = State.Releasing;
            hintText.text = "";
            exitActions.Pop(this);

            // The viewable is held in a local so the completion callbacks still reach it after
            // FinishDisplaying clears the Viewable property.
            var viewable = Viewable;
            switch (finishStrategy)
            {
                case Viewable.ViewingFinishedStrategy.ReturnToPickupSpot:
                    viewable.MoveBackToPickupSpot().OnComplete(() => FinishDisplaying(viewable));
                    break;
                // Every strategy other than ReturnToPickupSpot goes here: the object is moved and
                // turned to the put-away anchor, not rescaled, and then deactivated.
                default:
                    var view = viewable.transform;
                    DOTween.Sequence()
                        .Append(view.DOMove(putAwayPosition.position, tweenParams.duration))
                        .Join(view.DORotate(putAwayPosition.rotation.eulerAngles, tweenParams.duration))
                        .OnComplete(() =>
                        {
                            viewable.gameObject.SetActive(false);
                            FinishDisplaying(viewable);
                        });
                    break;
            }
        }

        private void FinishDisplaying(Viewable viewable)
        {
            CurrentState = State.Inactive;
            Viewable = null;
            interactionFocus.InteractionOn = true;
            viewable.onFinishedEvent?.Invoke();
        }
    }
}
