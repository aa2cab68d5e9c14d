using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Chinchillada.Foundation.UI;
using Forgotten;
using Forgotten.EventSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        public static readonly string[][] ChalkboardWords =
        {
            new[] { "apple", "pear", "plum", "cherry" },
            new[] { "dog", "cat", "horse", "goat" },
            new[] { "red", "blue", "green", "yellow" },
            new[] { "bread", "cheese", "soup", "butter" },
            new[] { "train", "bus", "boat", "bicycle" },
            new[] { "rose", "tulip", "daisy", "lily" },
        };

        /// <summary>The chalkboard of Phase 1: "Write" chalks a word of a random group on each of three slots, "Cover"
        /// covers them and asks each slot in turn for its word on the buttons "Option 1" to "Option 3"; one slot's
        /// right word is missing from its options. The controller logs each stage's words (in shuffled order). A right or
        /// wrong pick sets a flag; once the board is finished, an event per flag logs the outcome.</summary>
        public static ChalkboardController Chalkboard()
        {
            var canvas = UIObject("Chalkboard Canvas").AddComponent<Canvas>().transform;
            var board = UIObject("Chalkboard", canvas);
            var controller = board.AddComponent<ChalkboardController>();
            var view = UIObject("Board", board.transform).AddComponent<ChalkboardView>();
            EngineHost.SetField(view, "wordViews", new WordView[0]);
            SharedBool Flag(string name)
            {
                var flag = ScriptableObject.CreateInstance<SharedBool>();
                flag.name = name;
                return flag;
            }
            var (remembered, forgot) = (Flag("Chalkboard_Remembered"), Flag("Chalkboard_Forgot"));
            var (setRemembered, setForgot) = (ActionObject("Set Remembered", SetFlag(remembered)), ActionObject("Set Forgot", SetFlag(forgot)));
            UnityEvent Calls(ActionComponent action)
            {
                var calls = new UnityEvent();
                calls.AddListener(action.Execute);
                return calls;
            }
            for (var i = 1; i <= 3; i++)
            {
                var slot = UIObject("Word " + i, view.transform);
                slot.AddComponent<Image>();
                var word = slot.AddComponent<WordView>();
                UIObject("Text", slot.transform).AddComponent<TextMeshProUGUI>();
                EngineHost.SetField(word, "onSuccess", Calls(setRemembered));
                EngineHost.SetField(word, "onFailure", Calls(setForgot));
            }

            var presenter = UIObject("Options", canvas).AddComponent<ButtonsPresenter>();
            for (var i = 1; i <= 3; i++)
            {
                var button = UIObject("Option " + i, presenter.transform);
                button.AddComponent<Button>();
                button.AddComponent<ButtonController>();
                UIObject("Label", button.transform).AddComponent<TextMeshProUGUI>();
            }
            EngineHost.SetField(view, "optionPresenter", presenter);

            var stage1 = new Strategy<IStage1WordController>();
            EngineHost.SetField(stage1, "subversionCount", 0);
            EngineHost.SetField(stage1, "defaultStrategy", new WordView.NormalStage1Word.Factory());
            var stage2 = new Strategy<IStage2WordController>();
            EngineHost.SetField(stage2, "defaultStrategy", new WordView.NormalStage2.Factory());
            EngineHost.SetField(stage2, "subversionStrategy", new WordView.Stage2CorrectWordMissing.Factory());
            EngineHost.SetField(controller, "stage1", stage1);
            EngineHost.SetField(controller, "stage2", stage2);
            EngineHost.SetField(controller, "wordGroups", ChalkboardWords.Select(WordGroup).ToList());
            EngineHost.SetField(controller, "logVerbose", true);
            var stage1Completed = new UnityEvent();
            stage1Completed.AddListener(controller.StartStage2);
            EngineHost.SetField(controller, "stage1Completed", stage1Completed);
            EngineHost.SetField(controller, "stage2Completed", Said("[chalkboard] stage 2 completed"));
            var events = new GameObject("Chalkboard Events");
            foreach (var (outcome, flag) in new[] { ("You remembered some words.", remembered), ("Some words are gone.", forgot) })
            {
                var finished = Event(outcome, Log(outcome), flag);
                finished.Conditions.Add(With(new ChalkboardStateCondition(), ("chalkboard", controller)));
                Updater(events, finished);
            }

            UIObject("Write", canvas).AddComponent<Button>().onClick.AddListener(controller.StartStage1);
            UIObject("Cover", canvas).AddComponent<Button>().onClick.AddListener(controller.FinishStage1);
            return controller;
        }

        private static WordGroup WordGroup(string[] words)
        {
            var group = ScriptableObject.CreateInstance<WordGroup>();
            group.name = words[0];
            EngineHost.SetField(group, "words", new List<string>(words));
            return group;
        }
    }
}
