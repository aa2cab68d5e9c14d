/*
 * When run, chooses a configured photo for a family member in the photo save data.
 */
using System;
using System.Linq;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten
{
    [PublicAPI]
    [Serializable]
    public class SelectPhotoAction : ActionBase
    {
        [SerializeField]
        private PhotoDefinition photo;

        [SerializeField]
        private FamilyMemberDefinition familyMember;

        [SerializeField]
        private FamilyPhotoData photoData;
        
        public override void Execute()
        {
            // Guards the save data: a photo outside the member's list would have index -1, so the
            // selection is refused with an error log and nothing changes.
            if (familyMember.Photos.Contains(photo))
            {
                var selection = new PhotoSelection(familyMember, photo);
                photoData.SelectPhoto(selection);
            }
            else
            {
                Debug.LogError($"Trying to select photo {photo} for family member that doesn't have that photo: {familyMember}");
            }
        }
    }
}
