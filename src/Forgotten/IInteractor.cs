/*
 * Interactor exposing a ComponentCache and a method to trigger interaction.
 */
using Chinchillada.Foundation;

namespace Forgotten
{
	public interface IInteractor
	{
		ComponentCache ComponentCache { get; }

		void TriggerInteract();
	}
}
