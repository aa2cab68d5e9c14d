/*
 * Lets two filters be chained as a.And(b) or a.Or(b); with two arguments, Make always wraps both.
 */
namespace Forgotten
{
    public static class CompositeFilterExtensions
    {
        public static IFilter<T> And<T>(this IFilter<T> filter, IFilter<T> other) =>
            AndFilter<T>.Make(filter, other);
        
        public static IFilter<T> Or<T>(this IFilter<T> filter, IFilter<T> other) =>
            OrFilter<T>.Make(filter, other);
    }
}
