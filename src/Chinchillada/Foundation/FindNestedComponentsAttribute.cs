using System;
using System.Collections;
using System.Reflection;

namespace Chinchillada.Foundation
{
    /// <summary>
    /// Runs the component finders on the fields of the object held in this field, or of each element
    /// of a list, searching from the host behaviour's GameObject. Nested objects are visited
    /// recursively; nulls, Unity objects and objects already visited are skipped.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FindNestedComponentsAttribute : ComponentFinderAttribute
    {
        protected override int Order => 1;

        protected override void Apply(object target, FieldInfo field, FinderContext context)
        {
            var value = field.GetValue(target);
            if (value is string || value is UnityEngine.Object) return;

            if (value is IEnumerable elements)
            {
                foreach (var element in elements) ApplyNested(element, context);
            }
            else
            {
                ApplyNested(value, context);
            }
        }

        private static void ApplyNested(object nested, FinderContext context)
        {
            if (nested == null || nested is UnityEngine.Object) return;
            context.Apply(nested);
        }
    }
}
