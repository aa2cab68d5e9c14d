/*
 * Passes while the chosen shared bool flag is true; in the editor, the flag is picked from a
 * dropdown built from the scene's flag bank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[Serializable]
	public class FlagSetCondition : ConditionBase
	{
		[SerializeField, FindComponent(SearchStrategy.InScene)]
		private FlagBank flagBank;

		[ValueDropdown(nameof(GetSharedBools)), Required]
		public SharedBool flag;
		
		public override bool IsSatisfied() => flag.Value;

		/// <summary>
		/// Editor dropdown source; it needs flagBank to be assigned.
		/// </summary>
		private IEnumerable<ValueDropdownItem> GetSharedBools()
		{
			var flags = flagBank.Flags;
			// Keeps only the text after the first underscore, so "Intro_Door" shows as "Door";
			// with no underscore, IndexOf gives -1 and the whole name is kept.
			Func<SharedBool, string> removeSceneName =
				(f) => { return f.name.Substring(f.name.IndexOf('_') + 1); };

			return from f in flags let name = removeSceneName(f) select new ValueDropdownItem(name, f);
		}
	}
}
