/*
 * Runs a two-stage word game on a chalkboard and tracks which stage it is in. StartStage1 draws
 * one random word group per word view, builds a model, has the stage 1 strategy make a controller
 * per word, and executes each one. FinishStage1 covers the words and raises stage1Completed.
 * StartStage2 builds the stage 2 controllers from the stage 1 controllers, so StartStage1 must
 * have run first. A coroutine then plays the stage 2 controllers one after another on the view's
 * option presenter, marks the board Finished and raises stage2Completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Chinchillada.Foundation;
using Chinchillada.Foundation.Coroutines;
using JetBrains.Annotations;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    [PublicAPI]
    public class ChalkboardController : ChinchilladaBehaviour
    {
        public enum State
        {
            /// <summary>
            /// Default value, so CurrentState reads Uninitialized until StartStage1 runs.
            /// </summary>
            Uninitialized,
            Stage1,
            BetweenStages,
            Stage2,
            Finished
        }

        [OdinSerialize]
        private Strategy<IStage1WordController> stage1;
        
        [OdinSerialize]
        private Strategy<IStage2WordController> stage2;

        [SerializeField]
        private List<WordGroup> wordGroups = new List<WordGroup>();

        [SerializeField, FindComponent(SearchStrategy.InChildren)]
        private ChalkboardView view;

        private ChalkboardModel model;

        private IStage1WordController[] stage1Controllers;
        private IStage2WordController[] stage2Controllers;

        [SerializeField]
        private bool logVerbose;

        [SerializeField]
        private UnityEvent stage1Completed;

        [SerializeField]
        private UnityEvent stage2Completed;

        /// <summary>
        /// Created in Awake, so StartStage2 must not be called before Awake has run.
        /// </summary>
        private RoutineHandler stage2Handler;
        
        public State CurrentState { get; private set; }

        public void StartStage1()
        {
            CurrentState = State.Stage1;
            model = BuildModel();

            // Kept in a field because StartStage2 builds its controllers from these.
            stage1Controllers = stage1.Construct(model.Words, view.WordViews);

            if (logVerbose)
            {
                LogStage(stage1Controllers, "Stage 1");
            }
            
            foreach (IStage1WordController controller in stage1Controllers)
            {
                controller.Execute();
            }
        }

        public void FinishStage1()
        {
            view.CoverWords();
            CurrentState = State.BetweenStages;
            stage1Completed.Invoke();
        }
        
        public void StartStage2()
        {
            CurrentState = State.Stage2;
            IStage2WordController[] controllers = stage2.Construct(stage1Controllers);

            if (logVerbose)
            {
                LogStage(controllers, "Stage 2");
            }

            stage2Handler.StartRoutine(Coroutine());

            IEnumerator Coroutine()
            {
                foreach (IStage2WordController controller in controllers)
                {
                    // Waits for each controller's routine to finish before starting the next, so
                    // words are asked in array order.
                    yield return controller.Execute(view.OptionPresenter, view.WordOptionCount);
                }
                view.OptionPresenter.Hide();
                CurrentState = State.Finished;
                stage2Completed.Invoke();
            }
        }

        private ChalkboardModel BuildModel()
        {
            int wordCount = view.WordCount;
            // Example: a view with 5 word views needs at least 5 groups; with only 4 this throws
            // before any group is drawn.
            if (wordGroups.Count < wordCount)
            {
                throw new InvalidOperationException("Not enough word groups left! " +
                                                    "We remove word groups we used already, " +
                                                    "so seeing this error probably means we need to make more word groups.");
            }

            // Each word model pairs a randomly drawn group with a word that ChooseRandom picks
            // from it; Take keeps only as many models as there are word views.
            return new ChalkboardModel(wordGroups.GrabRandomElements()
                                                 .Take(wordCount)
                                                 .Select(group => new WordModel
                                                 {
                                                     Group = group,
                                                     CorrectWord = group.ChooseRandom()
                                                 }));
        }

        /// <summary>
        /// Writes one log entry: a header line naming the stage, then one line per controller from
        /// its ToString.
        /// </summary>
        private void LogStage(IEnumerable<object> controllers, string stageName)
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Executing {stageName} with controllers: ");
            foreach (var controller in controllers)
            {
                sb.AppendLine(controller.ToString());
            }
            Debug.Log(sb.ToString());
        }

        protected override void Awake()
        {
            base.Awake();
            stage2Handler = new RoutineHandler(this);
        }
    }
}
