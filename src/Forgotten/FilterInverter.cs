/*
 * Wraps a filter and negates its result, so an item passes exactly when the wrapped filter rejects
 * it; Invert builds that wrapper as an extension call.
 */
namespace Forgotten
{
    public class FilterInverter<T> : IFilter<T>
    {
        private readonly IFilter<T> filter;

        public FilterInverter(IFilter<T> filter)
        {
            this.filter = filter;
        }

        public bool Validate(T item) => !filter.Validate(item);
    }
    
    public static class FilterInverterExtensions 
    {
        public static IFilter<T> Invert<T>(this IFilter<T> filter) => 
            new FilterInverter<T>(filter);
    }
}
