/*
 * Walks a transform's hierarchy and yields every component of type T, searching breadth-first. A
 * node that carries an IComposite<T> component is not descended into, so that composite remains
 * the owner of its own children. The parent itself is never searched, only its descendants, and
 * the iterator runs lazily as it is enumerated. For example, if parent has children A (composite)
 * and B, the search yields A's and B's components, then B's children, and never A's children.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Forgotten.EventSystem
{
	public static class CompositeExtensions
	{
		public static IEnumerable<T> GetCompositeChildren<T>(this Transform parent)
		{
			var queue = new Queue<Transform>();
			Enqueue(parent, ref queue);

			while(queue.Any())
			{
				var child = queue.Dequeue();
				var components = child.GetComponents<T>();
				var isComposite = false;
				
				foreach(var component in components)
				{
					yield return component;
					if(component is IComposite<T>)
					{
						isComposite = true;
					}
				}

				// A node's children are queued only after all its components have been yielded,
				// which keeps the breadth-first order.
				if(!isComposite) Enqueue(child, ref queue);
			}

			void Enqueue(Transform transform, ref Queue<Transform> queue)
			{
				for(var i = 0; i < transform.childCount; i++)
				{
					var child = transform.GetChild(i);
					queue.Enqueue(child);
				}
			}
		}
	}
}
