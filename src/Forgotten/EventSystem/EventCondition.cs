using System;

namespace Forgotten.EventSystem
{
	/// <summary>
	/// Latches: once the event fires it stays satisfied until ResetCondition, even if it fires
	/// before the condition is checked.
	/// </summary>
	[Serializable]
	public abstract class EventCondition : ConditionBase
	{
		private bool hasEventBeenTriggered;
		private Action subscriber;
		public override bool IsSatisfied() => hasEventBeenTriggered;
		protected abstract void Subscribe(Action subscriber);
		protected abstract void Unsubscribe(Action subscriber);

		public override void ResetCondition() => hasEventBeenTriggered = false;
		
		/// <summary>
		/// Subscribe and unsubscribe the same delegate, so the -= in Teardown matches the += in
		/// Setup.
		/// </summary>
		public override void Setup() => Subscribe(subscriber ??= OnEventTriggered);
		public override void Teardown() => Unsubscribe(subscriber ??= OnEventTriggered);

		private void OnEventTriggered() => hasEventBeenTriggered = true;
	}
}
