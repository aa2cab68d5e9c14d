using System;
using UnityEngine;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// Names the asset the editor assigns to an empty field. It has no effect at runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DefaultAssetAttribute : PropertyAttribute
    {
        public DefaultAssetAttribute(string assetName)
        {
        }
    }
}
