/*
 * One slot of the family tree that takes a photo of one of its listed relatives. When a drag ends,
 * the tree calls TryPastePhoto. The method checks the relative, then whether the pointer is over
 * the drop area. On success it tweens the photo to the paste point and records it as the slot's
 * occupant, which the tree reads to decide whether the tree is complete.
 */
using System.Collections.Generic;
using DG.Tweening;
using Forgotten;
using Forgotten.UI;
using UnityEngine;

namespace Melvilia.Forgotten
{
	public class FamilyMemberBranch : MonoBehaviour
	{
		[SerializeField] private List<FamilyMemberDefinition> familyMemberDefinitions = new List<FamilyMemberDefinition>();
		[SerializeField] private Transform pasteTransform;
		[SerializeField] private GameObject dropSpots;
		[SerializeField] private FamilyMemberDropArea dropArea;
		[SerializeField] private GameObject mask;
		[SerializeField] private GameObject sketchName;
		
		[Header("Audio")]
		[SerializeField] private AudioSourceComponent audPasteSuccess;
		[SerializeField] private AudioSourceComponent audPasteFail;
		
		[SerializeField] private float moveDuration = 0.5f;

		public List<FamilyMemberDefinition> FamilyMemberDefinitions => familyMemberDefinitions;

		public Transform PasteTransform => pasteTransform;

		public FamilyMemberDropArea DropArea => dropArea;

		public GameObject DropSpots => dropSpots;

		#region state

		private FamilyMember familyMemberInSlot;

		public FamilyMember FamilyMemberInSlot
		{
			get => familyMemberInSlot;
			set => familyMemberInSlot = value;
		}

		#endregion

		/// <summary>
		/// Returns false and plays the fail sound for an unlisted relative or for a drop outside
		/// the area. Otherwise it succeeds and sends any photo already in the slot back to its
		/// start.
		/// </summary>
		public bool TryPastePhoto(FamilyMember familyMember)
		{
			if (!familyMemberDefinitions.Contains(familyMember.FamilyMemberDefinition))
			{
				// Both audio sources are optional, so each is checked before it plays.
				if(audPasteFail)
					audPasteFail.InstantiatePlaySound();
				return false;
			}
			
			if (!dropArea.InArea)
			{
				if(audPasteFail)
					audPasteFail.InstantiatePlaySound();
				// A photo dragged out of its own slot and dropped elsewhere empties that slot, so
				// the tree no longer counts the branch as filled.
				if (familyMember == familyMemberInSlot)
				{
					familyMemberInSlot = null;
				}
				return false;
			}

			if (familyMemberInSlot == null)
			{
				if(audPasteSuccess)
					audPasteSuccess.InstantiatePlaySound();
				familyMemberInSlot = familyMember;
				
				familyMember.transform.DOMove(pasteTransform.position, moveDuration).OnComplete(() =>
				{
					familyMember.ShowLabel(true);
				});
				return true;
			}

			if(audPasteSuccess)
				audPasteSuccess.InstantiatePlaySound();
			// The displaced photo is sent back before the new one is recorded, so only one photo
			// holds the slot.
			familyMemberInSlot.ReturnToStartPosition();
			familyMemberInSlot = familyMember;
			
			familyMember.transform.DOMove(pasteTransform.position, moveDuration).OnComplete(() =>
			{
				familyMember.ShowLabel(true);
			});
			return true;
		}

		public void ShowMask()
		{
			mask.SetActive(true);
			sketchName.SetActive(false);
		}
	}
}
