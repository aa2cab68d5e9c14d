/*
 * Savable value that writes itself through its serialized save loader whenever a different value
 * is assigned; loading stays an explicit Load call.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Forgotten
{
	[Serializable]
	public class AutoSaveValue<T> : SavableValue<T>
	{
		[OdinSerialize]
		private ISaveLoader saveLoader;

		public override T Value
		{
			get => base.Value;
			set
			{
				if (EqualityComparer<T>.Default.Equals (Value, value))
					return;

				base.Value = value;
				Save ();
			}
		}

		public void Load ()
		{
			Load (saveLoader);
		}

		private void Save ()
		{
			Save (saveLoader);
		}
	}
}
