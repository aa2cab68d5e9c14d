/*
 * Runs the family-tree puzzle: it lays out photos chosen earlier, spawns unlocked photos to cut
 * out and drag, and saves the final choices. SetupTree hides branches whose relative has no
 * unlocked photo and fixes saved photos in place. SetupTreeToWork then spawns every unlocked photo
 * for branches that have no saved selection. Cut-out photos become draggable, and their drag
 * events are routed to the branches' TryPastePhoto. CheckDonePasting shows the finish button once
 * every visible branch holds a photo. FinishTree saves the pasted photos and destroys the
 * leftovers, and Update drives the spawned photos only while editing is flagged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Melvilia.Forgotten
{
	public class FamilyTree : ChinchilladaBehaviour
	{
		/// <summary>
		/// Each branch is keyed by its first definition, because photo data is looked up with
		/// FamilyMemberDefinitions[0]. Every branch therefore needs at least one entry.
		/// </summary>
		[SerializeField, FindComponent(SearchStrategy.InChildren)] private List<FamilyMemberBranch> familyMemberBranches = new List<FamilyMemberBranch>();
		[SerializeField] private List<FamilyMemberItem> familyMemberItems = new List<FamilyMemberItem>();
		[SerializeField] private FamilyPhotoData photoData;
		[SerializeField] private RectTransform content;
		[SerializeField] private Canvas canvas;
		[SerializeField] private GameObject finishButton;
		[SerializeField] private UnityEvent finished;
		[SerializeField, FindComponent(SearchStrategy.InScene)] private PlayerZoom playerZoom;

		/// <summary>
		/// Photos that have been cut out and are draggable. The cut-out handler fills this list,
		/// and Update drives it each frame while editing.
		/// </summary>
		private List<FamilyMember> toSelectPhotos = new List<FamilyMember>();
		/// <summary>
		/// Uncut photo objects spawned for branches that have no saved selection. FinishTree
		/// destroys every one of them.
		/// </summary>
		private List<FamilyMemberComplete> toSelectPhotosComplete = new List<FamilyMemberComplete>();
		
		private PauseMenuHandler pauseMenu;
		private bool editingFamilyTree = false;
		private SimulatedMouseCursor simulatedMouseCursor;

		private void Start()
		{
			pauseMenu = FindFirstObjectByType<PauseMenuHandler>();
			simulatedMouseCursor = FindFirstObjectByType<SimulatedMouseCursor>(FindObjectsInactive.Include);
		}

		public void SetupTree()
		{
			// The finish button stays hidden until CheckDonePasting finds every visible branch
			// filled.
			finishButton.SetActive(false);
			
			foreach (var familyMemberBranch in familyMemberBranches)
			{
				// A relative with no unlocked photo hides the whole branch. Pasting, the finish
				// button and saving all skip hidden branches.
				if (photoData.GetUnlockedIndices(familyMemberBranch.FamilyMemberDefinitions[0]).Count <= 0)
				{
					familyMemberBranch.gameObject.SetActive(false);
				}
				else
				{
					familyMemberBranch.gameObject.SetActive(true);
					
					int selectedIndex = photoData.GetSelectedIndex(familyMemberBranch.FamilyMemberDefinitions[0]);
					// A value of -1 means no photo has been saved for this relative. Otherwise the
					// saved photo is rebuilt at the paste point, locked against dragging, masked,
					// and placed in the slot, and its drop area is turned off.
					if (selectedIndex != -1)
					{
						var familyMemberComplete = Instantiate(GetFamilyMemberItem(familyMemberBranch.FamilyMemberDefinitions[0]).FamilyMemberCompletes[selectedIndex], content);
						familyMemberComplete.RemoveRemains();
						SetupPhoto(familyMemberComplete.FamilyMember, familyMemberBranch.PasteTransform);
						familyMemberComplete.FamilyMember.ShowLabel(true);
						familyMemberBranch.ShowMask();
						familyMemberComplete.FamilyMember.IsDraggable = false;
						// Filling the slot here makes CheckDonePasting count this branch as done.
						familyMemberBranch.FamilyMemberInSlot = familyMemberComplete.FamilyMember;
						familyMemberBranch.DropArea.gameObject.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Linear search over the items. It returns null when no item has this definition.
		/// </summary>
		private FamilyMemberItem GetFamilyMemberItem(FamilyMemberDefinition familyMemberDefinition)
		{
			foreach (var familyMemberItem in familyMemberItems)
			{
				if (familyMemberItem.FamilyMemberDefinition == familyMemberDefinition)
				{
					return familyMemberItem;
				}
			}

			return null;
		}

		/// <summary>
		/// SetupTree must run first, so branch visibility and saved slots are in place before
		/// photos are spawned and the finish button is evaluated.
		/// </summary>
		public void SetupTreeToWork()
		{
			playerZoom.CanZoom = false;
			SetupTree();
			
			toSelectPhotos.Clear();
			toSelectPhotosComplete.Clear();

			foreach (var familyMemberBranch in familyMemberBranches)
			{
				List<int> unlockedPhotos = photoData.GetUnlockedIndices(familyMemberBranch.FamilyMemberDefinitions[0]);

				// Only branches without a saved selection get photos to choose from, one instance
				// per unlocked index. For example, unlocked indices [0, 2] spawn two photos.
				if (photoData.GetSelectedIndex(familyMemberBranch.FamilyMemberDefinitions[0]) == -1)
				{
					foreach (var unlockedPhoto in unlockedPhotos)
					{
						var familyMemberComplete = Instantiate(GetFamilyMemberItem(familyMemberBranch.FamilyMemberDefinitions[0]).FamilyMemberCompletes[unlockedPhoto], content);
						SetupPhotoComplete(familyMemberComplete);
						// A photo joins the draggable list only after it is cut out, through this
						// handler.
						familyMemberComplete.OnCutOut += FamilyMemberCompleteOnCutOutEvent;
						toSelectPhotosComplete.Add(familyMemberComplete);
					}
				}
			}
			
			// Shows the finish button at once when every visible branch already had a saved photo.
			CheckDonePasting();
		}

		private void UpdateDropSpots(bool active, FamilyMember familyMember)
		{
			foreach (var familyMemberBranch in familyMemberBranches)
			{
				// Only the first branch listing this relative toggles its drop spots.
				if (familyMemberBranch.FamilyMemberDefinitions.Contains(familyMember.FamilyMemberDefinition))
				{
					familyMemberBranch.DropSpots.SetActive(active);
					break;
				}
			}
		}

		private void FamilyMemberCompleteOnCutOutEvent(FamilyMemberComplete familyMemberComplete)
		{
			familyMemberComplete.FamilyMember.Setup(canvas, content);
			familyMemberComplete.FamilyMember.DragStartEvent += FamilyMemberOnDragStartEvent;
			familyMemberComplete.FamilyMember.DragEndEvent += FamilyMemberOnDragEndEvent;
			familyMemberComplete.FamilyMember.IsDraggable = true;
			
			toSelectPhotos.Add(familyMemberComplete.FamilyMember);
		}

		private void FamilyMemberOnDragStartEvent(FamilyMember activePhoto)
		{
			// Freezes every other photo so that only one is dragged at a time. The drag end
			// unfreezes them.
			UpdateDraggablePhotos(activePhoto, false);
			UpdateDropSpots(true, activePhoto);
		}

		private void FamilyMemberOnDragEndEvent(FamilyMember familyMember)
		{
			UpdateDropSpots(false, familyMember);
			
			bool isPasted = false;
			
			// Tries the active branches of this relative in order and stops at the first one that
			// accepts; hidden branches never take photos.
			foreach (var familyMemberBranch in familyMemberBranches)
			{
				// Tries the visible branches for this relative in order and stops at the first one
				// that accepts.
				if(!familyMemberBranch.gameObject.activeSelf || !familyMemberBranch.FamilyMemberDefinitions.Contains(familyMember.FamilyMemberDefinition))
					continue;
				
				isPasted = familyMemberBranch.TryPastePhoto(familyMember);
				if (isPasted)
				{
					CheckDonePasting();
					break;
				}
			}

			// A photo that no branch accepted goes back to its start position.
			if (!isPasted)
			{
				familyMember.ReturnToStartPosition();
			}
			
			CheckDonePasting();
			UpdateDraggablePhotos(familyMember, true);
		}

		private void UpdateDraggablePhotos(FamilyMember activePhoto, bool shouldBeDraggable)
		{
			foreach (var toSelectPhoto in toSelectPhotos)
			{
				if(toSelectPhoto == activePhoto)
					continue;
				
				toSelectPhoto.IsDraggable = shouldBeDraggable;
			}
		}

		private void SetupPhoto(FamilyMember familyMember, Transform spawnPoint)
		{
			familyMember.SetPosition(spawnPoint);
			familyMember.Setup(canvas, content);
			
		}

		private void SetupPhotoComplete(FamilyMemberComplete familyMemberComplete)
		{
			familyMemberComplete.Setup(canvas, content);
		}

		/// <summary>
		/// Inactive branches are ignored. If no branch is visible, the button is shown.
		/// </summary>
		private void CheckDonePasting()
		{
			bool isDone = true;
			foreach (var familyMemberBranch in familyMemberBranches)
			{
				if(!familyMemberBranch.gameObject.activeSelf)
					continue;
				
				if (familyMemberBranch.FamilyMemberInSlot == null)
				{
					isDone = false;
					break;
				}
			}
			
			finishButton.SetActive(isDone);
		}

		/// <summary>
		/// First destroys the cut photos that are not in a visible branch's slot, then destroys
		/// every spawned uncut photo object.
		/// </summary>
		private void RemoveNonPastedPhotos()
		{
			var pastedPhotos = GetPastedPhotos();

			foreach (var toSelectPhoto in toSelectPhotos.Except(pastedPhotos).ToList())
			{
				Destroy(toSelectPhoto.gameObject);
			}

			
			foreach (var toSelectPhoto in toSelectPhotosComplete)
			{
				Destroy(toSelectPhoto.gameObject);
			}
		}

		private List<FamilyMember> GetPastedPhotos()
		{
			List<FamilyMember> pastedPhotos = new List<FamilyMember>();
			
			foreach (var familyMemberBranch in familyMemberBranches)
			{
				if(!familyMemberBranch.gameObject.activeSelf)
					continue;
				
				if (familyMemberBranch.FamilyMemberInSlot != null)
				{
					pastedPhotos.Add(familyMemberBranch.FamilyMemberInSlot);  
				}
			}

			return pastedPhotos;
		}

		/// <summary>
		/// Unlike CheckDonePasting, this also checks hidden branches. It masks each filled branch,
		/// and FinishTree ignores its result.
		/// </summary>
		private bool CheckFamilyTreeCompleted()
		{
			bool isCompleted = true;
			
			foreach (var familyMemberBranch in familyMemberBranches)
			{
				if (familyMemberBranch.FamilyMemberInSlot == null)
				{
					isCompleted = false;
				}
				else
				{
					familyMemberBranch.ShowMask();
				}
			}
			
			return isCompleted;
		}

		private void UpdatePhotoData()
		{
			var pastedPhotos = GetPastedPhotos();
			
			foreach (var familyMemberPasted in pastedPhotos)
			{
				// Stores each pasted photo's index as its relative's selection, so the next
				// SetupTree shows that photo fixed in place.
				photoData.SelectPhoto(familyMemberPasted.FamilyMemberDefinition, familyMemberPasted.PhotoIndex);
			}
		}

		/// <summary>
		/// UpdatePhotoData runs before RemoveNonPastedPhotos, while the slots still hold their
		/// photos. After that the method leaves editing, hides the simulated cursor, raises
		/// finished and allows zooming again.
		/// </summary>
		public void FinishTree()
		{
			CheckFamilyTreeCompleted();
			UpdatePhotoData();
			RemoveNonPastedPhotos();
			editingFamilyTree = false;
			simulatedMouseCursor.DisableMouse();
			finished.Invoke();
			playerZoom.CanZoom = true;
		}

		/// <summary>
		/// Also passes the flag to the pause menu through IsEditingFamilyTree.
		/// </summary>
		public void EditingFamilyTree(bool isEditing)
		{
			editingFamilyTree = isEditing;
			pauseMenu.IsEditingFamilyTree = editingFamilyTree;
		}

		/// <summary>
		/// The spawned photos are updated from here, not on their own, and only while editing is
		/// flagged.
		/// </summary>
		private void Update()
		{
			if(!editingFamilyTree)
				return;
			
			foreach (var toSelectPhoto in toSelectPhotos)
			{
				toSelectPhoto.UpdateFamilyMember();
			}

			foreach (var familyMemberComplete in toSelectPhotosComplete)
			{
				familyMemberComplete.UpdateFamilyMemberComplete();
			}
		}
	}
}
