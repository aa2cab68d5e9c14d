/*
 * Gives the controller the chalkboard's word views, the multiple-choice option presenter and the
 * option count, and can cover every word at once.
 */
using System.Linq;
using Chinchillada.Foundation;
using Chinchillada.Foundation.UI;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

namespace Forgotten
{
    /// <summary>
    /// Boardview that shows the words.
    /// </summary>
    [PublicAPI]
    public class ChalkboardView : ChinchilladaBehaviour
    {
        /// <summary>
        /// Passed to each stage 2 controller as the number of options to present.
        /// </summary>
        [SerializeField]
        private int wordOptionCount = 3;
        
        [FormerlySerializedAs("words")]
        [SerializeField]
        private WordView[] wordViews;

        [SerializeField]
        private IMultipleChoicePresenter<IOption> optionPresenter;
        
        /// <summary>
        /// Sets how many word groups the controller draws for a round.
        /// </summary>
        public int WordCount => wordViews.Length;
        public WordView[] WordViews => wordViews;
        public IMultipleChoicePresenter<IOption> OptionPresenter => optionPresenter;
        public int WordOptionCount => wordOptionCount;

        public void CoverWords()
        {
            foreach (WordView wordView in wordViews)
            {
                wordView.Cover();
            }
        }
        
        public override void FindComponents()
        {
            base.FindComponents();
            // Collects the WordView components on this object and its children.
            WordView[] children = GetComponentsInChildren<WordView>();
            // Keeps the views already assigned and adds the child views not among them.
            wordViews = wordViews.Union(children).ToArray();
        }
    }
}
