/*
 * Lets an action live as a component: enabling it calls Setup and disabling it calls Teardown.
 */
using Chinchillada.Foundation;
using Forgotten.EventSystem;

namespace EventSystem.Actions
{
	public abstract class ComponentAction : ChinchilladaBehaviour, IAction
	{
		public bool Skip { get; set; }
		public abstract void Execute();
		public abstract void Undo();

		public virtual void Setup()
		{
		}

		public virtual void Teardown()
		{
		}

		/// <summary>
		/// Subclass Setup overrides therefore run again on every enable.
		/// </summary>
		private void OnEnable()
		{
			Setup();
		}

		private void OnDisable()
		{
			Teardown();
		}
	}
}
