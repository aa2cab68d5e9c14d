/*
 * Runs a photo choice for one family member as an enumerator that a coroutine steps through. It
 * shows the photos on a selector view and waits, one yield per step, until a selection arrives.
 * The choice is stored in Result and passed to the photo data. The view is then hidden and the
 * handler detached.
 */
namespace Forgotten.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using Chinchillada.Foundation.UI;

    public class PhotoSelectionTask
    {
        private readonly FamilyPhotoData photoData;
        private readonly FamilyMemberDefinition member;
        private readonly List<PhotoDefinition> photos;
        public PhotoSelection Result { get; private set; }

        public PhotoSelectionTask(FamilyPhotoData data, FamilyMemberDefinition member, List<PhotoDefinition> photos)
        {
            this.photoData = data;
            this.member = member;
            this.photos = photos;
        }

        public IEnumerator Execute(ISelectorView<PhotoDefinition> view)
        {
            view.Selected += OnPhotoSelected;
            view.Show(photos);
            // Result is the only exit condition; it is set by the Selected handler. Once Result is
            // set, a later Execute leaves this loop at once.
            while (Result == null)
            {
                yield return null;
            }

            view.Hide();
            view.Selected -= OnPhotoSelected;
        }

        private void OnPhotoSelected(PhotoDefinition photo)
        {
            // Each Selected event replaces Result and records the new choice with the photo data,
            // so a second event before the loop checks again wins.
            Result = new PhotoSelection(member, photo);
            photoData.SelectPhoto(Result);
        }
    }
}
