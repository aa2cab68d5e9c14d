/*
 * A stage-two variant that offers the correct word plus the first count - 1 incorrect words in
 * group order. It then swaps the model's correct word for a random other offered word and shows
 * that word in the view, so the original answer is scored as wrong.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Chinchillada.Foundation.UI;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Forgotten
{
    public partial class WordView
    {
        /// <summary>
        /// In stage 2, replaces the word from stage1 with one of the other words given to the player.
        /// </summary>
        [Serializable]
        public class Stage2CorrectWordIsWrong : Stage2Base
        {
            public Stage2CorrectWordIsWrong(WordModel model, WordView view) : base(
                model, view)
            {
            }

            protected override IEnumerable<string> ChooseWordOptions(WordModel wordModel, int count)
            {
                var incorrectCount = count - 1;
                // There is no shuffle here: the correct word always comes first, followed by
                // incorrect words in the group's order.
                return wordModel.IncorrectWords.Take(incorrectCount).Prepend(wordModel.CorrectWord);
            }

            protected override void OnWordOptionsChosen(WordModel model, WordView view, Option<string>[] options)
            {
                // The choice is made only among offered options, so the new correct word is one
                // the player can see.
                var otherWord = options
                                .Where(option => option.Content != model.CorrectWord)
                                .ChooseRandom()
                                .Content;
                Debug.Log($"{this} overriding correct word: old: {model.CorrectWord} - new: {otherWord}");
                // The model is changed in place, and Stage2Base reads this new value when scoring
                // the selection.
                model.CorrectWord = otherWord;
                view.textElement.text = otherWord;
            }
            
            public class Factory : IWordControllerFactory<IStage2WordController>
            {
                public IStage2WordController Create(WordModel model, WordView view)
                {
                    return new Stage2CorrectWordIsWrong(model, view);
                }
            }
        }
    }
}
