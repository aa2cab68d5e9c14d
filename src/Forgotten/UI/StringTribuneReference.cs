/*
 * Defines a scriptable-object asset that lets components share one string utility system at
 * runtime. NotificationPanel assigns the property.
 */
namespace Forgotten.UI
{
    using Chinchillada.Foundation;
    using Sirenix.OdinInspector;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Scrobs/References/String Tribune")]
    public class StringTribuneReference : SerializedScriptableObject
    {
        public UtilitySystem<string> UtilitySystem { get; set; }
    }
}
