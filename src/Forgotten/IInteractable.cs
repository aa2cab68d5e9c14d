/*
 * Interactable item with a type, toggleable interactivity, focus callbacks and an interaction
 * event.
 */
using System;

using UnityEngine;

namespace Forgotten
{
	public interface IInteractable
	{
		bool IsInteractive { get; set; }

		ItemType Type { get; }

		event Action InteractEvent;

		void Interact(IInteractor interactor);
		void OnFocus();
		void OnUnfocus();
	}
}
