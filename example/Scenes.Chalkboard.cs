using System;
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
            var events = new GameObject("Chalkboard Events");
            SharedBool OutcomeFlag(string name)
            {
                var flag = ScriptableObject.CreateInstance<SharedBool>();
                flag.name = name;
                return flag;
            }
            var (remembered, forgot) = (OutcomeFlag("Chalkboard_Remembered"), OutcomeFlag("Chalkboard_Forgot"));
            var (setRemembered, setForgot) = (ActionObject("Set Remembered", SetFlag(remembered)), ActionObject("Set Forgot", SetFlag(forgot)));
            var controller = Chalkboard("", 3, new WordView.Stage2CorrectWordMissing.Factory(), () => Calls(setRemembered.Execute).ExecuteEvent, () => Calls(setForgot.Execute).ExecuteEvent);
            foreach (var (outcome, flag) in new[] { ("You remembered some words.", remembered), ("Some words are gone.", forgot) })
            {
                var finished = Event(outcome, Log(outcome), flag);
                finished.Conditions.Add(With(new ChalkboardStateCondition(), ("chalkboard", controller)));
                Updater(events, finished);
            }
            return controller;
        }

        /// <summary>A second, smaller board ("Swap Write", "Swap Cover", "Swap Option 1" to "3") with one slot ("Swap Word 1"),
        /// whose word is swapped in stage 2 for another word offered, which is then the right pick.</summary>
        public static ChalkboardController SwapChalkboard() =>
            Chalkboard("Swap ", 1, new WordView.Stage2CorrectWordIsWrong.Factory(), () => new UnityEvent(), () => new UnityEvent());

        /// <summary>A board of that many slots, its names starting with the prefix, whose stage 2 gives one slot the subversion.</summary>
        private static ChalkboardController Chalkboard(string prefix, int words, IWordControllerFactory<IStage2WordController> subversion,
            Func<UnityEvent> onSuccess, Func<UnityEvent> onFailure)
        {
            var canvas = UIObject(prefix + "Chalkboard Canvas").AddComponent<Canvas>().transform;
            var board = UIObject(prefix + "Chalkboard", canvas);
            var controller = board.AddComponent<ChalkboardController>();
            var view = UIObject(prefix + "Board", board.transform).AddComponent<ChalkboardView>();
            EngineHost.SetField(view, "wordViews", new WordView[0]);
            for (var i = 1; i <= words; i++)
            {
                var slot = UIObject(prefix + "Word " + i, view.transform);
                slot.AddComponent<Image>();
                var word = slot.AddComponent<WordView>();
                UIObject("Text", slot.transform).AddComponent<TextMeshProUGUI>();
                EngineHost.SetField(word, "onSuccess", onSuccess());
                EngineHost.SetField(word, "onFailure", onFailure());
            }

            var presenter = UIObject(prefix + "Options", canvas).AddComponent<ButtonsPresenter>();
            for (var i = 1; i <= 3; i++)
            {
                var button = UIObject(prefix + "Option " + i, presenter.transform);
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
            EngineHost.SetField(stage2, "subversionStrategy", subversion);
            EngineHost.SetField(controller, "stage1", stage1);
            EngineHost.SetField(controller, "stage2", stage2);
            EngineHost.SetField(controller, "wordGroups", ChalkboardWords.Select(WordGroup).ToList());
            EngineHost.SetField(controller, "logVerbose", true);
            var stage1Completed = new UnityEvent();
            stage1Completed.AddListener(controller.StartStage2);
            EngineHost.SetField(controller, "stage1Completed", stage1Completed);
            EngineHost.SetField(controller, "stage2Completed", Said($"[chalkboard] {prefix}stage 2 completed"));

            UIObject(prefix + "Write", canvas).AddComponent<Button>().onClick.AddListener(controller.StartStage1);
            UIObject(prefix + "Cover", canvas).AddComponent<Button>().onClick.AddListener(controller.FinishStage1);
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
