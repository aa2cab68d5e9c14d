using UnityEngine;

namespace Chinchillada.Foundation
{
    /// <summary>Gives access to an object held somewhere else.</summary>
    public interface IReference<out T>
    {
        T Reference { get; }
    }

    /// <summary>
    /// An asset through which objects reach a runtime object, such as one in a scene; whoever owns
    /// the object sets Reference.
    /// </summary>
    public abstract class ReferenceAsset<T> : ScriptableObject, IReference<T>
    {
        public T Reference { get; set; }
    }
}
