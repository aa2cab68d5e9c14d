/*
 * Maps choice parameters to actions and runs the action for a chosen parameter. It can keep that
 * parameter in an auto-saved value, so the choice is replayed when the component is enabled again.
 */
using System;
using System.Collections.Generic;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
	public class ChoiceActor : ChinchilladaBehaviour
	{
		[SerializeField]
		protected bool loadChoice;
		[SerializeField]
		protected bool saveChoice;

		[OdinSerialize]
		private Dictionary<string, IAction> actions = new Dictionary<string, IAction> ();
		[OdinSerialize]
		private AutoSaveValue<string> selectedParameter;

		protected virtual void OnEnable ()
		{
			// A blank or whitespace saved parameter counts as no choice, so nothing is replayed.
			if (loadChoice && TryLoadParameter ())
				SetChoice (selectedParameter);

			bool TryLoadParameter ()
			{
				selectedParameter.Load ();
				return !string.IsNullOrWhiteSpace (selectedParameter);
			}
		}

		protected void SetChoice (string parameter)
		{
			// The action runs before saving, so an unregistered parameter throws here and is never
			// stored.
			GetAction (parameter).Execute ();

			if (saveChoice)
				selectedParameter.Value = parameter;
		}

		private IAction GetAction (string parameter)
		{
			if (actions.TryGetValue (parameter, out var action))
				return action;

			throw new ChoiceActorException ("No action registered for parameter: " + parameter);
		}

		protected class ChoiceActorException : Exception
		{
			public ChoiceActorException (string message) : base (message)
			{
			}
		}
	}
}
