/*
 * The normal stage-one controller for a word: executing it writes the model's correct word into
 * the view's text element. The constructor is private, so instances come only from the nested
 * Factory, which lets generic builders such as Strategy create them through the factory interface.
 */
using System;
using Chinchillada.Foundation;
using Chinchillada.Foundation.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Forgotten
{
    public partial class WordView
    {
        public class NormalStage1Word : IStage1WordController
        {
            public WordModel Model { get; }
            public WordView View { get; }

            private NormalStage1Word(WordModel model, WordView view)
            {
                Model = model;
                View = view;
            }

            public void Execute()
            {
                // This is the word that Stage2Base later checks the player's choice against.
                View.textElement.text = Model.CorrectWord;
            }

            public override string ToString()
            {
                return "normal stage 1: " + Model;
            }

            [Serializable]
            public class Factory : IWordControllerFactory<IStage1WordController>
            {
                public IStage1WordController Create(WordModel model, WordView view)
                {
                    return new NormalStage1Word(model, view);
                }
            }
        }
    }
}
