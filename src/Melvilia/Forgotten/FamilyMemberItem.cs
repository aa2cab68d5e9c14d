using System;
using System.Collections.Generic;
using Forgotten;
using UnityEngine;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// One relative on the family tree board and the uncut photo prefabs of them, in the order of
    /// the definition's Photos, so a saved photo index picks its prefab.
    /// </summary>
    [Serializable]
    public class FamilyMemberItem
    {
        [SerializeField] private FamilyMemberDefinition familyMemberDefinition;
        [SerializeField] private List<FamilyMemberComplete> familyMemberCompletes = new List<FamilyMemberComplete>();

        public FamilyMemberDefinition FamilyMemberDefinition => familyMemberDefinition;

        public List<FamilyMemberComplete> FamilyMemberCompletes => familyMemberCompletes;
    }
}
