using System;
using System.Collections.Generic;

namespace Chinchillada
{
    /// <summary>A dictionary Unity can serialize.</summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
