/*
 * Declares a collection of values paired with mutually comparable scores, readable by index as
 * value-score pairs.
 */
using System;

namespace Forgotten.Algorithms
{
	public interface IPriorityQueue<TValue, TScore>
		where TScore : IComparable<TScore>
	{
		void Add(TValue value, TScore score);
		bool Remove(TValue value);
		int Count { get; }
		(TValue, TScore) this[int index] { get; }
		TValue Top();
	}
}
