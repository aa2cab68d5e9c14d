/*
 * A stage-two variant that offers only incorrect words, so no option matches the correct word and
 * any selection makes Stage2Base raise the view's failure event. Its nested Factory creates the
 * instances.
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
        /// In stage 2, leaves the word from stage1 out of the words given to the player.
        /// </summary>
        [Serializable]
        public class Stage2CorrectWordMissing : Stage2Base
        {
            public Stage2CorrectWordMissing(WordModel model, WordView view) : base(
                model, view)
            {
            }

            protected override IEnumerable<string> ChooseWordOptions(WordModel wordModel, int count)
            {
                Debug.Log($"{this}: Leaving out correct option");
                // All count options are drawn as distinct incorrect words, with no slot kept for
                // the correct word.
                return wordModel.IncorrectWords.ChooseRandomDistinct(count);
            }

            public class Factory : IWordControllerFactory<IStage2WordController>
            {
                public IStage2WordController Create(WordModel model, WordView view)
                {
                    return new Stage2CorrectWordMissing(model, view);
                }
            }
        }
    }
}
