/*
 * An ASP.NET MVC model binder that turns null collections into empty ones. When the default binder
 * yields null for an array, dictionary or list-like generic interface, BindModel returns an empty
 * instance. CreateModel does the same for each null public instance property on a newly created
 * non-collection model. DefaultValueForEnumerables picks the empty value, and
 * GetGenericTypeToCreate maps each interface to a concrete type.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Web.Mvc;

namespace Pelvazo.Web.Core.Model
{
    public class EmptyArrayHandlingDefaultModelBinder : DefaultModelBinder
    {
        /// <summary>
        /// A non-null result from the base binder is returned unchanged; only a null is replaced.
        /// </summary>
        public override object BindModel(
            ControllerContext controllerContext,
            ModelBindingContext bindingContext) => base.BindModel(controllerContext, bindingContext) ?? DefaultValueForEnumerables(bindingContext.ModelType);

        protected override object CreateModel(
            ControllerContext controllerContext,
            ModelBindingContext bindingContext,
            Type modelType)
        {
            object model = base.CreateModel(controllerContext, bindingContext, modelType);
            // A null model passes straight through, and collection models are returned as created,
            // so their public properties are never scanned.
            if (model == null || model is IEnumerable) return model;

            foreach (var propertyInfo in modelType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Properties that already hold a value, for example one set by a constructor, keep
                // it; only nulls are replaced.
                var value = propertyInfo.GetValue(model);
                if (value == null)
                {
                    value = DefaultValueForEnumerables(propertyInfo.PropertyType);
                    if (value != null)
                        propertyInfo.SetValue(model, value);
                }
            }

            return model;
        }

        static object DefaultValueForEnumerables(Type modelType)
        {
            if (modelType.IsArray)
            {
                // For int[] this yields an empty int[0].
                return Array.CreateInstance(modelType.GetElementType(), 0);
            }

            if (modelType.IsGenericType)
            {
                // Only the open generic definition is compared, so IList<string> maps through
                // IList<> to List<string>. A concrete type such as List<T> itself gets null.
                Type typeToCreate = GetGenericTypeToCreate(modelType.GetGenericTypeDefinition(), modelType.GetGenericArguments());
                if (typeToCreate != null)
                {
                    return Activator.CreateInstance(typeToCreate);
                }
            }

            return null;
        }

        static Type GetGenericTypeToCreate(Type genericModelType, Type[] genericArgumentTypes)
        {
            // Both type arguments carry over, so IDictionary<string,int> becomes
            // Dictionary<string,int>.
            if (genericModelType == typeof(System.Collections.Generic.IDictionary<,>))
            {
                return typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(genericArgumentTypes);
            }
            if (genericModelType == typeof(System.Collections.Generic.IEnumerable<>) ||
                genericModelType == typeof(System.Collections.Generic.IReadOnlyList<>) ||
                genericModelType == typeof(System.Collections.Generic.IList<>) ||
                genericModelType == typeof(System.Collections.Generic.IReadOnlyCollection<>) ||
                genericModelType == typeof(System.Collections.Generic.ICollection<>))
            {
                return typeof(System.Collections.Generic.List<>).MakeGenericType(genericArgumentTypes);
            }

            return null;
        }
    }
}
