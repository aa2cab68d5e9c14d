/*
 * Pairs a value with a string key and writes or reads it through a given saver or loader; it
 * converts implicitly to T.
 */
using System;
using UnityEngine;

namespace Forgotten
{
	[Serializable]
	public class SavableValue<T> : ISavable
	{
		public virtual T Value { get => value; set => this.value = value; }

		[SerializeField]
		private T value;
		[SerializeField]
		private string key;

		public SavableValue ()
		{
		}

		public SavableValue (string key)
		{
			this.key = key;
		}

		public void Save (ISaver saver)
		{
			saver.Save (key, value);
		}

		public void Load (ILoader loader)
		{
			// The current value is passed as the default, so a missing key leaves it unchanged.
			value = loader.Load (key, value);
		}

		public static implicit operator T (SavableValue<T> value)
		{
			return value.Value;
		}

		public override string ToString ()
		{
			return $"{key}:{value}";
		}
	}
}
