/*
 * Predicate contract; contravariant T lets a filter of a base type validate derived items.
 */
namespace Forgotten
{
	public interface IFilter<in T>
	{
		bool Validate(T item);
	}
}
