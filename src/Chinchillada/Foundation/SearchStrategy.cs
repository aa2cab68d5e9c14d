using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// Where a component is looked for, starting from a GameObject.
    /// </summary>
    public enum SearchStrategy
    {
        /// <summary>The GameObject itself: its own (sibling) components.</summary>
        Self,
        /// <summary>The GameObject and all its descendants.</summary>
        InChildren,
        /// <summary>The direct children only, not the GameObject itself.</summary>
        DirectChildren,
        /// <summary>The GameObject and all its ancestors.</summary>
        Parent,
        /// <summary>The parent of the parent, and up.</summary>
        GrandParent,
        /// <summary>Everything under the root of the hierarchy.</summary>
        Root,
        /// <summary>Every object in the loaded scenes, inactive ones included.</summary>
        InScene,
        /// <summary>The GameObject itself, else the scene.</summary>
        SelfOrScene,
    }

    public static class SearchStrategyExtensions
    {
        /// <summary>
        /// Every component the strategy reaches from the origin, nearest first. Inactive objects
        /// are included.
        /// </summary>
        public static IEnumerable<Component> Search(this SearchStrategy strategy, GameObject origin)
        {
            switch (strategy)
            {
                case SearchStrategy.Self:
                    return origin == null ? Enumerable.Empty<Component>() : origin.GetComponents<Component>();
                case SearchStrategy.InChildren:
                    return origin == null ? Enumerable.Empty<Component>() : origin.GetComponentsInChildren<Component>(true);
                case SearchStrategy.DirectChildren:
                    return origin == null
                        ? Enumerable.Empty<Component>()
                        : origin.transform.GetChildren().SelectMany(child => child.GetComponents<Component>());
                case SearchStrategy.Parent:
                    return origin == null ? Enumerable.Empty<Component>() : origin.GetComponentsInParent<Component>(true);
                case SearchStrategy.GrandParent:
                    var grandParent = origin == null || origin.transform.parent == null ? null : origin.transform.parent.parent;
                    return grandParent == null ? Enumerable.Empty<Component>() : grandParent.GetComponentsInParent<Component>(true);
                case SearchStrategy.Root:
                    return origin == null ? Enumerable.Empty<Component>() : origin.transform.root.GetComponentsInChildren<Component>(true);
                case SearchStrategy.InScene:
                    return Object.FindObjectsOfType<Component>(true);
                case SearchStrategy.SelfOrScene:
                    return SearchStrategy.Self.Search(origin).Concat(SearchStrategy.InScene.Search(origin));
                default:
                    return Enumerable.Empty<Component>();
            }
        }
    }
}
