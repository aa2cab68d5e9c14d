/*
 * Pairs a family member with one of their photos; FamilyPhotoData.SelectPhoto takes this pair and
 * logs it using ToString.
 */
using System;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class PhotoSelection
    {
        [SerializeField]
        private FamilyMemberDefinition member;

        [SerializeField]
        private PhotoDefinition photo;

        /// <summary>
        /// The cutout, not the full photo, is the sprite a selection shows.
        /// </summary>
        public Sprite Sprite => photo.Cutout; 
        public FamilyMemberDefinition Member => member; 
        public PhotoDefinition Photo => photo;
        
        public PhotoSelection(FamilyMemberDefinition member, PhotoDefinition photo)
        {
            this.member = member;
            this.photo = photo;
        }

        public override string ToString() => $"{member.PresentingName} - {photo.name}";
    }
}
