using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// Compiles fast untyped property getters and setters, so repeated access avoids reflection.
    /// </summary>
    public static class DynamicMethodCompiler
    {
        /// <summary>A getter taking the instance (of type, or a subclass) as object; null when the property cannot be read.</summary>
        public static GetHandler CreateGetHandler(Type type, PropertyInfo propertyInfo)
        {
            var getter = propertyInfo.GetGetMethod(true);
            if (getter == null)
                return null;

            var source = Expression.Parameter(typeof(object), "source");
            var instance = getter.IsStatic ? null : Expression.Convert(source, type);
            var body = Expression.Convert(Expression.Property(instance, propertyInfo), typeof(object));
            return Expression.Lambda<GetHandler>(body, source).Compile();
        }

        /// <summary>A setter taking the instance and the value as object; null when the property cannot be written.</summary>
        public static SetHandler CreateSetHandler(Type type, PropertyInfo propertyInfo)
        {
            var setter = propertyInfo.GetSetMethod(true);
            if (setter == null)
                return null;

            var source = Expression.Parameter(typeof(object), "source");
            var value = Expression.Parameter(typeof(object), "value");
            var instance = setter.IsStatic ? null : Expression.Convert(source, type);
            var body = Expression.Assign(Expression.Property(instance, propertyInfo), Expression.Convert(value, propertyInfo.PropertyType));
            return Expression.Lambda<SetHandler>(body, source, value).Compile();
        }
    }
}
