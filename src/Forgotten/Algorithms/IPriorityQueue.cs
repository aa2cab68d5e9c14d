using System;

namespace Forgotten.Algorithms
{
	/// <summary>
	/// Values paired with comparable scores; Top gives the value the queue ranks first.
	/// </summary>
	public interface IPriorityQueue<TValue, TScore>
		where TScore : IComparable<TScore>
	{
		void Add(TValue v, TScore s);
		bool Remove(TValue v);
		int Count { get; }
		(TValue, TScore) this[int index] { get; }
		TValue Top();
	}
}
