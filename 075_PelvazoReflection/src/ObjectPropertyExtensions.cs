using System;
using System.Reflection;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// Reads and writes public properties by name, through the compiled handlers of ReflectionCache.
    /// </summary>
    public static class ObjectPropertyExtensions
    {
        public static object GetPropertyValue<T>(this T source, string propertyName)
        {
            var getHandler = ReflectionCache.GetReflectionTypeInfo(source!).GetPropertyInfo(propertyName).GetHandler
                ?? throw new ArgumentException($"{source!.GetType()} has no readable property {propertyName}.", nameof(propertyName));
            return getHandler(source!);
        }

        /// <summary>
        /// Sets the named instance property that the binding flags find (Instance is implied) to the value.
        /// </summary>
        public static void SetProperty(this object target, string propertyName, BindingFlags bindingFlags, object value)
        {
            var property = target.GetType().GetProperty(propertyName, bindingFlags | BindingFlags.Instance)
                ?? throw new ArgumentException($"{target.GetType()} has no property {propertyName}.", nameof(propertyName));
            property.SetValue(target, value);
        }

        public static void SetPropertyValue<T>(this T target, string propertyName, object value)
        {
            var setHandler = ReflectionCache.GetReflectionTypeInfo(target!).GetPropertyInfo(propertyName).SetHandler
                ?? throw new ArgumentException($"{target!.GetType()} has no writable property {propertyName}.", nameof(propertyName));
            setHandler(target!, value);
        }
    }
}
