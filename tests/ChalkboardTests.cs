/*
 * Exercises the Phase 1 chalkboard by clicking its named buttons and reading back each word slot's
 * text, its cover image and the active option buttons. Open loads the scene and hooks the success
 * and failure events of all three slots into the shared results list, so each answer leaves a
 * "slot right" or "slot wrong" entry in order. WriteAndCover captures the written words before
 * covering them. Asked then maps the offered labels back to the questioned slot through the word
 * groups in Scenes.ChalkboardWords.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation.UI;
using Example;
using Forgotten;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ChalkboardTests : GameTest
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the list starts empty per test; within
        /// one test it keeps growing across repeated Open calls.
        /// </summary>
        private readonly List<string> results = new List<string>();
        private ChalkboardController board;

        private void Open()
        {
            EngineHost.LoadScene("Phase 1");
            EngineHost.Step(Frame);
            board = Find<ChalkboardController>("Chalkboard");
            for (var i = 0; i < 3; i++)
            {
                // Each iteration needs its own copy because the lambdas capture it; capturing the
                // for variable itself would make every listener report 3.
                var slot = i;
                EngineHost.GetField<UnityEvent>(Slot(i), "onSuccess").AddListener(() => results.Add(slot + " right"));
                EngineHost.GetField<UnityEvent>(Slot(i), "onFailure").AddListener(() => results.Add(slot + " wrong"));
            }
        }

        private static WordView Slot(int i) => Find<WordView>("Word " + (i + 1));
        private static string Text(int i) => Slot(i).GetComponentInChildren<TMP_Text>().text;
        /// <summary>
        /// The cover is the slot's Image, so enabled means covered, while the text underneath stays
        /// readable.
        /// </summary>
        private static bool Covered(int i) => Slot(i).GetComponent<Image>().enabled;
        private static string[] Board() => Enumerable.Range(0, 3).Select(Text).ToArray();

        /// <summary>
        /// Only active buttons count, so an empty result means no question is up.
        /// </summary>
        private static string[] Labels() => Enumerable.Range(1, 3).Select(i => Find<ButtonController>("Option " + i))
            .Where(b => b.gameObject.activeInHierarchy).Select(b => b.TextElement.text).ToArray();

        /// <summary>The slot asked: the one whose word is of the options' group.</summary>
        private static int Asked(string[] words, string[] labels) =>
            System.Array.FindIndex(words, word => Scenes.ChalkboardWords.Single(g => g.Contains(labels[0])).Contains(word));

        /// <summary>
        /// Reads the words as written, before Cover is clicked, then steps one frame before the
        /// caller reads the options.
        /// </summary>
        private string[] WriteAndCover()
        {
            EngineHost.Click("Write");
            var words = Board();
            EngineHost.Click("Cover");
            EngineHost.Step(Frame);
            return words;
        }

        [Fact]
        public void Stage1WritesAWordOfADifferentGroupOnEachSlotThenCoversThem()
        {
            Open();
            var completed = 0;
            EngineHost.GetField<UnityEvent>(board, "stage1Completed").AddListener(() => completed++);

            EngineHost.Click("Write");
            // Single fails if a word belongs to no group or to more than one, so each word maps to
            // exactly one group; three distinct groups means one word from each.
            var groups = Board().Select(word => Scenes.ChalkboardWords.Single(g => g.Contains(word))).ToArray();
            Assert.Equal(3, groups.Distinct().Count());
            Assert.Equal(ChalkboardController.State.Stage1, board.CurrentState);
            Assert.False(Covered(0) || Covered(1) || Covered(2));
            Assert.Empty(Labels());

            EngineHost.Click("Cover");
            Assert.True(Covered(0) && Covered(1) && Covered(2));
            Assert.Equal(1, completed);
            Assert.Equal(3, Labels().Length);                   // the scene starts stage 2 on completion
        }

        [Fact]
        public void Stage2AsksEverySlotOnceRightWordsUncoverAsRightAndOneSlotLacksItsWord()
        {
            Open();
            // The condition is wired to this board through its private field and must hold only
            // after all three questions.
            var finished = new ChalkboardStateCondition();
            EngineHost.SetField(finished, "chalkboard", board);
            var completed = 0;
            EngineHost.GetField<UnityEvent>(board, "stage2Completed").AddListener(() => completed++);
            var words = WriteAndCover();

            var asked = new List<int>();
            var tricks = 0;
            for (var n = 0; n < 3; n++)
            {
                Assert.False(finished.IsSatisfied());
                var labels = Labels();
                // A trick question is one whose slot word is missing from the labels; then every
                // label is wrong, so labels[0] is clicked and "slot wrong" is expected. For
                // example, if slot 1 is asked and its word is among the labels, that word is
                // clicked and "1 right" must be the last result.
                var slot = Asked(words, labels);
                Assert.True(Covered(slot));
                var trick = !labels.Contains(words[slot]);
                if (trick) tricks++;
                Assert.True(EngineHost.Click(trick ? labels[0] : words[slot]));
                EngineHost.Run(0.1f);
                Assert.False(Covered(slot));
                Assert.Equal(slot + (trick ? " wrong" : " right"), results.Last());
                asked.Add(slot);
            }

            // Each slot is asked exactly once, and exactly one of the three questions lacks its
            // word.
            Assert.Equal(new[] { 0, 1, 2 }, asked.OrderBy(i => i));
            Assert.Equal(1, tricks);
            Assert.Equal(3, results.Count);
            Assert.Empty(Labels());
            Assert.Equal(1, completed);
            Assert.True(finished.IsSatisfied());
        }

        [Fact]
        public void TheSwapBoardChalksAnotherOfferedWordOverTheRememberedOneAndJudgesByIt()
        {
            // The swap board uses its own "Swap" objects in the same scene, so Open and the Word
            // hooks are not involved.
            EngineHost.LoadScene("Phase 1");
            EngineHost.Step(Frame);
            var slot = Find<WordView>("Swap Word 1");
            EngineHost.GetField<UnityEvent>(slot, "onSuccess").AddListener(() => results.Add("right"));
            EngineHost.GetField<UnityEvent>(slot, "onFailure").AddListener(() => results.Add("wrong"));
            EngineHost.Click("Swap Write");
            var remembered = slot.GetComponentInChildren<TMP_Text>().text;
            EngineHost.Click("Swap Cover");
            EngineHost.Step(Frame);

            var swapped = slot.GetComponentInChildren<TMP_Text>().text;
            var labels = Enumerable.Range(1, 3).Select(i => Find<ButtonController>("Swap Option " + i).TextElement.text).ToArray();
            Assert.NotEqual(remembered, swapped);
            Assert.Contains(remembered, labels);
            Assert.Contains(swapped, labels);
            // The answer is judged against the word now written, not the remembered one; buttons
            // are named from 1, hence the +1.
            EngineHost.Click("Swap Option " + (System.Array.IndexOf(labels, swapped) + 1));
            EngineHost.Run(0.1f);
            Assert.Equal(new[] { "right" }, results);
        }

        [Fact]
        public void Stage2AsksTheSlotsInRandomOrder()
        {
            var firstAsked = new HashSet<int>();
            // Ten fresh loads. If every slot were equally likely to come first, all ten first
            // picks would match with chance 3 × (1/3)^10, about 1 in 19683.
            for (var n = 0; n < 10; n++)
            {
                Open();
                var words = WriteAndCover();
                firstAsked.Add(Asked(words, Labels()));
            }
            Assert.True(firstAsked.Count > 1);
        }
    }
}
