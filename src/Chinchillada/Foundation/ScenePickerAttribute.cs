using System;
using UnityEngine;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// Shows a scene picker for a string field in the editor. It has no effect at runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ScenePickerAttribute : PropertyAttribute
    {
    }
}
