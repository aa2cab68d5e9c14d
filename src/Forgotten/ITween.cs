/*
 * Builds and returns a DOTween Tweener acting on the given target.
 */
using DG.Tweening;

namespace Forgotten
{
	public interface ITween<T>
	{
		Tweener Execute(T target);
	}
}
