/*
 * The normal stage-two variant: it offers the correct word among randomly chosen incorrect ones,
 * and its nested Factory creates the instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Chinchillada.Foundation.UI;
using UnityEngine;

namespace Forgotten
{
    public partial class WordView
    {
        public class NormalStage2 : Stage2Base
        {
            private NormalStage2(WordModel model, WordView view) : base(model, view)
            {
            }

            /// <summary>
            /// Example: count 4 picks 3 distinct incorrect words, puts the correct word first, then
            /// shuffles so its position is random.
            /// </summary>
            protected override IEnumerable<string> ChooseWordOptions(WordModel model, int count)
            {
                return model.IncorrectWords.ChooseRandomDistinct(count - 1).Prepend(model.CorrectWord).Shuffle();
            }

            [Serializable]
            public class Factory : IWordControllerFactory<IStage2WordController>
            {
                public IStage2WordController Create(WordModel model, WordView view)
                {
                    return new NormalStage2(model, view);
                }
            }
        }
    }
}
