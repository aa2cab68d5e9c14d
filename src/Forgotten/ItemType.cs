/*
 * Empty asset whose identity serves as an item category for comparisons.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten
{
    [CreateAssetMenu(menuName = "Scrobs/Item Type")]
    public class ItemType : SerializedScriptableObject
    {
    }
}
