/*
 * Decorates a TextMeshPro text for an InWorldText handler and exposes a completion UnityEvent.
 */
using TMPro;
using UnityEngine.Events;

namespace Forgotten
{
	public interface IInWorldTextDecorator
	{
		void Decorate(TMP_Text txt, InWorldText handler);
		UnityEvent OnDecorationComplete { get; }
	}
}
