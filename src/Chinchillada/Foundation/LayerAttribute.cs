using System;
using UnityEngine;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// Shows a layer picker for an int field in the editor. It has no effect at runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LayerAttribute : PropertyAttribute
    {
    }
}
