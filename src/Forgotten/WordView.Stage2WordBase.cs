/*
 * Shared coroutine flow for stage-two word controllers. A subclass picks the option words, the
 * base wraps them as options, runs the subclass hook, shows them through the presenter and waits
 * for a selection. It then unsubscribes, uncovers the view and fires the view's success or failure
 * event by comparing the choice with the model's correct word.
 */
using System.Collections;
using System.Linq;
using Chinchillada.Foundation.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    public partial class WordView
    {
        public abstract class Stage2Base : IStage2WordController
        {
            protected abstract System.Collections.Generic.IEnumerable<string> ChooseWordOptions(WordModel wordModel, int count);

            private WordModel Model { get; }
            private WordView View { get; }
            private bool logVerbose = false;

            protected Stage2Base(WordModel model, WordView view)
            {
                Model = model;
                View = view;
            }

            public IEnumerator Execute(IMultipleChoicePresenter<IOption> optionPresenter, int optionCount)
            {
                var words = ChooseWordOptions(Model, optionCount);
                var options = words.Select(word => new Option<string>(word)).ToArray();
                OnWordOptionsChosen(Model, View, options);

                // Null means no choice has been made yet; the loop below yields one frame at a
                // time until the handler stores a word.
                string selectedWord = null;

                void OnOptionSelected(IOption option)
                {
                    // The cast assumes the presenter hands back the Option<string> objects passed
                    // to Present.
                    var concreteOption = (Option<string>) option;
                    selectedWord = concreteOption.Content;
                }

                optionPresenter.SelectedEvent += OnOptionSelected;
                optionPresenter.Present(options);

                if (logVerbose)
                {
                    Debug.Log("Options: " + string.Join(", ", options.Select(option => option.ToString())));
                    Debug.Log("Correct word: " + Model.CorrectWord);
                }

                while (selectedWord == null)
                {
                    yield return null;
                }

                // Unsubscribing before scoring keeps a later selection on the same presenter from
                // reaching this finished run.
                optionPresenter.SelectedEvent -= OnOptionSelected;

                View.Uncover();

                // Reads Model.CorrectWord as it is now, after OnWordOptionsChosen, so a subclass
                // that rewrote it changes what counts as correct.
                var isCorrect = selectedWord == Model.CorrectWord;
                Debug.Log($"{(isCorrect ? "correct" : "wrong")} option chosen: {selectedWord}.");
                var result = isCorrect
                    ? View.onSuccess
                    : View.onFailure;
                result.Invoke();
            }

            /// <summary>
            /// Empty by default; the hook runs after the options are built and before they are
            /// presented.
            /// </summary>
            protected virtual void OnWordOptionsChosen(WordModel model, WordView view, Option<string>[] options)
            {
            }

            public override string ToString()
            {
                return $"{GetType()}: {Model}";
            }
        }
    }
}
