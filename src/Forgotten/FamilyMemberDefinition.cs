/*
 * Asset describing one family member: a display name, two label sprites, the photos that can be
 * collected for them, and a parent link that forms the family tree.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten
{
    public class FamilyMemberDefinition : SerializedScriptableObject
    {
        [Tooltip("The name we use anytime we show it in text to the player.")]
        [SerializeField]
        private string presentingName;

        [SerializeField]
        private Sprite labelName;
        
        [SerializeField]
        private Sprite label;

        /// <summary>
        /// Positions in this list are the indices saved in MemberSaveData, so reordering it changes
        /// which photo each saved index means.
        /// </summary>
        [Tooltip("The possible photos the player can collect and use in the family tree for this family member.\n" +
                 "The player can collect all of these, but will select only 1 to use in the family tree.")]
        [SerializeField]
        private List<PhotoDefinition> photos;

        [Tooltip("The parent family member definition.\n" +
                 "This is used in the family tree to know where we need to draw branches.")]
        [SerializeField]
        private FamilyMemberDefinition parent;

        public FamilyMemberDefinition Parent => parent;
        public List<PhotoDefinition> Photos => photos;
        public string PresentingName => presentingName;
        public Sprite LabelName => labelName;
        public Sprite Label => label;
    }
}
