using System;
using System.Collections.Generic;
using UnityEngine;

namespace Chinchillada.Foundation
{
    /// <summary>A value that reports its changes.</summary>
    public interface IListenable<T>
    {
        T Value { get; }

        event Action<T> ValueChanged;
    }

    /// <summary>
    /// A value kept in an asset, so every object holding the asset shares it. ValueChanged is
    /// raised only when a set changes the value.
    /// </summary>
    public class SharedVariable<T> : ScriptableObject, IListenable<T>
    {
        [SerializeField]
        private T value;

        public event Action<T> ValueChanged;

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                ValueChanged?.Invoke(value);
            }
        }
    }

    public class SharedBool : SharedVariable<bool> { }

    public class SharedInt : SharedVariable<int> { }
}
