using System;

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

        public static void SetPropertyValue<T>(this T target, string propertyName, object value)
        {
            var setHandler = ReflectionCache.GetReflectionTypeInfo(target!).GetPropertyInfo(propertyName).SetHandler
                ?? throw new ArgumentException($"{target!.GetType()} has no writable property {propertyName}.", nameof(propertyName));
            setHandler(target!, value);
        }
    }
}
