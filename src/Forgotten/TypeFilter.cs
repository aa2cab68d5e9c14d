/*
 * Filter that accepts items whose runtime type is TType; null is rejected.
 */
using System;

namespace Forgotten
{
    [Serializable]
    public class TypeFilter<TInput, TType> : IFilter<TInput>
    {
        public bool Validate(TInput item)
        {
            return item is TType;
        }
    }
}
