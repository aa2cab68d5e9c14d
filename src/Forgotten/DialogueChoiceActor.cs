/*
 * Exposes the choice mechanism as a dialogue-runner command: while enabled, the command named by
 * commandKey picks the action for its single argument.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using UnityEngine;
using Yarn.Unity;

namespace Forgotten
{
	public class DialogueChoiceActor : ChoiceActor
	{
		[SerializeField]
		private string commandKey = "choose";
		[SerializeField]
		[FindComponent (SearchStrategy.InScene)]
		private DialogueRunner dialogueRunner;

		protected override void OnEnable ()
		{
			// The saved choice is replayed through the base class before the command handler is
			// registered.
			base.OnEnable ();
			dialogueRunner.AddCommandHandler (commandKey, HandleCommand);
		}

		private void OnDisable ()
		{
			dialogueRunner.RemoveCommandHandler (commandKey);
		}

		private void HandleCommand (string[] parameters)
		{
			try
			{
				var parameter = GetParameter (parameters);
				SetChoice (parameter);
			}
			catch (ChoiceActorException e)
			{
				Debug.LogError (e.Message);
			}
		}

		private string GetParameter (IReadOnlyCollection<string> parameters)
		{
			// Any other count, including zero, is rejected with a message naming the count, the
			// command key and the joined parameters; HandleCommand logs it instead of throwing.
			if (parameters.Count == 1)
				return parameters.First ();

			var joinedParams = parameters.JoinWithCommas ();
			throw new ChoiceActorException (parameters.Count + " parameters instead of 1 for " + commandKey + " command: " + joinedParams);
		}
	}
}
