/*
 * Fills the fields marked with this attribute from the components that its search strategy reaches
 * from the host's GameObject. A single field that holds nothing, or holds a destroyed object, gets
 * the first match. An array field that is null or empty gets a new array of every match. A list
 * field that is null or empty gets the matches added to it, or to a new list when it is null.
 * Fields that are already filled are left alone, so values set in the inspector win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// Fills a field that is not assigned with the component the search strategy finds. A list or
    /// array field that is null or empty gets every match.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FindComponentAttribute : ComponentFinderAttribute
    {
        public FindComponentAttribute(SearchStrategy strategy = SearchStrategy.Self)
        {
            Strategy = strategy;
        }

        public SearchStrategy Strategy { get; }

        protected override void Apply(object target, FieldInfo field, FinderContext context)
        {
            var fieldType = field.FieldType;
            var value = field.GetValue(target);
            var elementType = GetElementType(fieldType);

            if (elementType == null)
            {
                // IsNull is also true for a destroyed Unity object, so such a field is filled
                // again.
                if (!value.IsNull()) return;
                var first = Find(fieldType, context).FirstOrDefault();
                if (first != null) field.SetValue(target, first);
                return;
            }

            if (value is ICollection collection && collection.Count > 0) return;

            var matches = Find(elementType, context).ToArray();
            if (fieldType.IsArray)
            {
                var array = Array.CreateInstance(elementType, matches.Length);
                Array.Copy(matches, array, matches.Length);
                field.SetValue(target, array);
                return;
            }

            var list = value as IList;
            if (list == null)
            {
                // An interface type such as IList<T> cannot be created, so a List<T> is made
                // instead; a concrete list type needs a parameterless constructor.
                var listType = fieldType.IsInterface ? typeof(List<>).MakeGenericType(elementType) : fieldType;
                list = (IList)Activator.CreateInstance(listType);
                field.SetValue(target, list);
            }

            foreach (var match in matches) list.Add(match);
        }

        private IEnumerable<object> Find(Type type, FinderContext context)
        {
            // Distinct drops repeated components: SelfOrScene yields the origin's components once
            // from Self and again from the scene.
            return Strategy.Search(context.Origin).Where(type.IsInstanceOfType).Distinct();
        }

        /// <summary>The element type of an array or list field; null for a single field.</summary>
        private static Type GetElementType(Type fieldType)
        {
            if (fieldType.IsArray) return fieldType.GetElementType();
            if (!fieldType.IsGenericType) return null;

            // For List<Collider>, the IList<Collider> interface gives Collider; a generic type
            // with no IList interface returns null and is treated as a single field.
            var listInterface = fieldType.GetGenericTypeDefinition() == typeof(IList<>)
                ? fieldType
                : fieldType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
            return listInterface?.GetGenericArguments()[0];
        }
    }
}
