/*
 * Filter that rejects every item, whatever its value, including null.
 */
using System;

namespace Forgotten
{
    [Serializable]
    public class VoidFilter<T> : IFilter<T>
    {
        public bool Validate(T item)
        {
            return false;
        }
    }
}
