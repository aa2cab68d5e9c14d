namespace Forgotten.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Chinchillada.Foundation;
    using Chinchillada.Foundation.UI;
    using Sirenix.Serialization;
    using UnityEngine;

    /// <summary>
    /// The portrait tree. The player picks each member's photo in turn; each portrait then shows
    /// its pick and a branch up to the portrait of its member's parent.
    /// </summary>
    public class FamilyTreeView : ChinchilladaBehaviour
    {
        [SerializeField] private FamilyPhotoData photoData;
        [OdinSerialize, FindComponent(SearchStrategy.InChildren)] private ISelectorView<PhotoDefinition> photoSelector;
        [SerializeField, FindComponent(SearchStrategy.InChildren)] private List<FamilyMemberView> memberViews = new List<FamilyMemberView>();

        private readonly Dictionary<FamilyMemberView, PhotoSelection> picks = new Dictionary<FamilyMemberView, PhotoSelection>();

        public void Setup()
        {
            StartCoroutine(SetupRoutine());
        }

        /// <summary>
        /// Shows the branch of every portrait that has a parent, from where both portraits are now.
        /// Each view is set up again with its pick, so the next drag hides its branch again.
        /// </summary>
        public void DrawBranches()
        {
            foreach (var pick in picks)
            {
                pick.Key.Setup(pick.Value);
            }

            foreach (var view in memberViews.Where(view => view.ParentView != null))
            {
                view.GetComponentInChildren<Branch>().Show(view);
            }
        }

        private IEnumerator SetupRoutine()
        {
            foreach (var view in memberViews)
            {
                var task = new PhotoSelectionTask(photoData, view.Definition, view.Definition.Photos);
                yield return task.Execute(photoSelector);
                picks[view] = task.Result;
                view.Setup(task.Result);
            }

            foreach (var view in memberViews)
            {
                view.ParentView = memberViews.FirstOrDefault(parent => parent.Definition == view.Definition.Parent);
            }

            DrawBranches();
        }
    }
}
