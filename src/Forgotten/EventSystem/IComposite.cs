/*
 * Extends IComponent with an IList of children of element type T.
 */
using System.Collections.Generic;

using Chinchillada;

namespace Forgotten.EventSystem
{
	public interface IComposite<T> : IComponent
	{
		IList<T> Children { get; }
	}
}
