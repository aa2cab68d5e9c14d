/*
 * Holds true once a photo has been chosen for the family member, meaning its record has a selected
 * index above -1; a member without a record reads false.
 */
using System;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten
{
    [PublicAPI]
    [Serializable]
    public class PhotoSelectedCondition : ConditionBase
    {
        [SerializeField]
        private FamilyPhotoData photoData;
        
        [SerializeField]
        private FamilyMemberDefinition familyMember;

        public override bool IsSatisfied()
        {
            return photoData.IsPhotoSelectedFor(familyMember);
        }
    }
}
