/*
 * Holds true once the photo's index is in its family member's collected list; a photo that no
 * member lists reads as not collected.
 */
using System;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten
{
    [PublicAPI]
    [Serializable]
    public class PhotoCollectedCondition : ConditionBase
    {
        [SerializeField] private PhotoDefinition photo;
        [SerializeField] private FamilyPhotoData photoData;

        public override bool IsSatisfied()
        {
            return photoData.IsCollected(photo);
        }
    }
}
