/*
 * Extension methods that read and write a public instance property by name, found through
 * reflection on the object's runtime type.
 */
using System;
using System.Reflection;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// Reads and writes a public instance property by its name, on the object's runtime type.
    /// </summary>
    public static class PropertyValueExtensions
    {
        public static object GetPropertyValue(this object obj, string propertyName)
        {
            return GetProperty(obj, propertyName).GetValue(obj, null);
        }

        public static void SetPropertyValue(this object obj, string propertyName, object value)
        {
            GetProperty(obj, propertyName).SetValue(obj, value, null);
        }

        /// <summary>
        /// Fails with ArgumentNullException for a null object and with ArgumentException naming the
        /// type when no such property exists. For example, looking up "Foo" on an Order gives
        /// "Order has no public property Foo". Static and non-public properties are never found.
        /// </summary>
        private static PropertyInfo GetProperty(object obj, string propertyName)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));

            return obj.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public)
                   ?? throw new ArgumentException($"{obj.GetType().Name} has no public property {propertyName}", nameof(propertyName));
        }
    }
}
