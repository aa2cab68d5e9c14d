using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// Base of the attributes that fill fields from the scene. ApplyAttribute runs them on an object's
    /// fields, searching from the object's GameObject.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public abstract class ComponentFinderAttribute : Attribute
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, (FieldInfo field, ComponentFinderAttribute finder)[]> findersByType
            = new Dictionary<Type, (FieldInfo, ComponentFinderAttribute)[]>();

        /// <summary>Finders run in this order on one field: finding before nesting.</summary>
        protected virtual int Order => 0;

        /// <summary>
        /// Applies every finder on the host's fields, searching from the host's GameObject (none
        /// when the host is not a component). Every caller passes ComponentFinderAttribute itself.
        /// </summary>
        public static void ApplyAttribute<TAttr>(object host) where TAttr : ComponentFinderAttribute
        {
            var origin = host is Component component ? component.gameObject : null;
            new FinderContext(origin).Apply(host);
        }

        protected abstract void Apply(object target, FieldInfo field, FinderContext context);

        private static (FieldInfo field, ComponentFinderAttribute finder)[] GetFinders(Type type)
        {
            if (findersByType.TryGetValue(type, out var finders)) return finders;

            var found = new List<(FieldInfo, ComponentFinderAttribute)>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(FieldFlags))
                {
                    var attributes = field.GetCustomAttributes<ComponentFinderAttribute>(true).OrderBy(a => a.Order);
                    found.AddRange(attributes.Select(attribute => (field, attribute)));
                }
            }

            return findersByType[type] = found.ToArray();
        }

        /// <summary>One application: where to search from, and what was visited.</summary>
        protected sealed class FinderContext
        {
            private readonly HashSet<object> visited = new HashSet<object>(ReferenceEqualityComparer.Instance);

            public FinderContext(GameObject origin)
            {
                Origin = origin;
            }

            public GameObject Origin { get; }

            /// <summary>Runs the finders on the target's fields, once per target.</summary>
            public void Apply(object target)
            {
                if (target == null || !visited.Add(target)) return;

                foreach (var (field, finder) in GetFinders(target.GetType()))
                {
                    finder.Apply(target, field, this);
                }
            }
        }
    }
}
