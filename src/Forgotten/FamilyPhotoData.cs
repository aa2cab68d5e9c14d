/*
 * Stores, for each family member asset, which of their photos the player has collected and which
 * one is chosen for the family tree. A photo is identified by its index in the member's Photos
 * list, and each member's record is a MemberSaveData. Collect and SelectPhoto update records and
 * log the change when logging is enabled. The Get and Is methods answer queries, and a member with
 * no record reads as having nothing collected and nothing selected. Save and Load pass the saver
 * or loader to every record in turn.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
    public class FamilyPhotoData : SerializedScriptableObject, ISavable
    {
        [Tooltip("If this is checked, any changes to the photo save data will be logged to the console.\n" +
                 "This happens when the player collects a photo, \n" +
                 "as well as when the player chooses a photo for use in the family tree. \n" +
                 "\"choosing\" here refers to picking one of multiple possible photos of a given person.")]
        [SerializeField]
        private bool logChanges = true;

        [Tooltip("The data that we save.")]
        [OdinSerialize]
        private Dictionary<FamilyMemberDefinition, MemberSaveData> saveDatas =
            new Dictionary<FamilyMemberDefinition, MemberSaveData>();

        public void Save(ISaver saver)
        {
            foreach (FamilyMemberDefinition member in saveDatas.Keys)
            {
                saveDatas[member].Save(saver);
            }
        }

        public void Load(ILoader loader)
        {
            // Clears every record to its empty state first, so each one reads its values over
            // defaults.
            ResetData();
            foreach (FamilyMemberDefinition member in saveDatas.Keys)
            {
                saveDatas[member].Load(loader);
            }
        }

        public List<int> GetUnlockedIndices(FamilyMemberDefinition definition)
        {
            if (saveDatas.TryGetValue(definition, out MemberSaveData saveData))
            {
                // Returns the stored list itself, so any change the caller makes to it alters the
                // saved data.
                return saveData.Value.UnlockedIndices;
            }

            return new List<int>();
        }

        public int GetSelectedIndex(FamilyMemberDefinition definition)
        {
            if (saveDatas.TryGetValue(definition, out MemberSaveData saveData))
            {
                return saveData.Value.SelectedIndex;
            }

            return -1;
        }

        public void Collect(PhotoDefinition photo)
        {
            // First throws InvalidOperationException when no member lists the photo; if several
            // members list it, the first in dictionary order gets it.
            FamilyMemberDefinition member = saveDatas.Keys.First(candidate => candidate.Photos.Contains(photo));
            MemberSaveData saveData = saveDatas[member];
            int index = member.Photos.IndexOf(photo);
            saveData.Collect(index);
            Log("Photo collected: " + photo.name);
        }

        public bool IsCollected(PhotoDefinition photo)
        {
            // Unlike Collect, an unknown photo gives null here and the method answers false.
            FamilyMemberDefinition member = saveDatas.Keys.FirstOrDefault(candidate => candidate.Photos.Contains(photo));
            if (member == null)
            {
                return false;
            }

            MemberSaveData saveData = saveDatas[member];
            int index = member.Photos.IndexOf(photo);
            return saveData.Value.UnlockedIndices.Contains(index);
        }

        public bool IsPhotoSelectedFor(FamilyMemberDefinition familyMember)
        {
            return saveDatas.TryGetValue(familyMember, out MemberSaveData saveData) &&
                   saveData.Value.SelectedIndex > -1;
        }

        public void SelectPhoto(PhotoSelection selection)
        {
            // The dictionary indexer throws KeyNotFoundException for a member without a record.
            MemberSaveData saveData = saveDatas[selection.Member];
            int index = selection.Member.Photos.IndexOf(selection.Photo);
            saveData.Select(index);
            Log($"Photo selected: {selection}");
        }

        public void SelectPhoto(FamilyMemberDefinition member, int selectedIndex)
        {
            // Stores the index as given, with no check against the member's Photos count.
            saveDatas[member].Select(selectedIndex);
        }

        private void AddMembers(List<FamilyMemberDefinition> members)
        {
            // ToList finishes the Except query before any key is added; adding keys while the
            // query still enumerates Keys would throw.
            foreach (FamilyMemberDefinition member in members.Except(saveDatas.Keys).ToList())
            {
                // The save key is built from the asset name, so two assets with the same name
                // share a key.
                var saveData = new MemberSaveData("photos_" + member.name);
                saveDatas[member] = saveData;
            }
        }

        public void ResetData()
        {
            foreach (MemberSaveData saveData in saveDatas.Values)
            {
                saveData.ResetData();
            }
        }

        private void ResetSelections()
        {
            foreach (MemberSaveData saveData in saveDatas.Values)
            {
                saveData.ResetSelection();
            }
        }

        private void ResetCollectedPhotos()
        {
            foreach (MemberSaveData saveData in saveDatas.Values)
            {
                saveData.ResetIndices();
            }
        }

        private bool MustHaveUniqueNames(Dictionary<FamilyMemberDefinition, MemberSaveData> saveData, ref string errorMessage)
        {
            var membersByName = new Dictionary<string, FamilyMemberDefinition>();
            var errors = new StringBuilder();
            bool hasDuplicates = false;

            foreach (FamilyMemberDefinition member in saveData.Keys)
            {
                // Compares presenting names: the first member with a name is kept, and every later
                // member with that name is reported alongside it.
                if (membersByName.TryGetValue(member.PresentingName, out FamilyMemberDefinition existing))
                {
                    string message = "Duplicate key \"" + member.PresentingName + "\" in members: " +
                                     existing.name + " and " + member.name;
                    errors.AppendLine(message);
                    hasDuplicates = true;
                }
                else
                {
                    membersByName[member.PresentingName] = member;
                }
            }

            // Appends to whatever message the caller passed in rather than replacing it, and
            // returns false if any duplicate was found.
            errorMessage = errorMessage + errors.ToString();
            return !hasDuplicates;
        }

        private void Log(string message)
        {
            if (logChanges)
            {
                Debug.Log(message);
            }
        }
    }
}
