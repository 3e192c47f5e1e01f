/*
 * Compares, orders and copies objects property by property. The properties are the public instance
 * ones that are both readable and writable, minus those marked ValueEqualityIgnore or XmlIgnore.
 * ValueEquals walks those properties. Depending on attributes, it recurses into nested objects,
 * compares collections through CollectionEqualityHelper, or falls back to Equals. The nested
 * Comparer orders objects by comparing the string forms of the same properties. The property list
 * is rebuilt on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// Marks a property to be left out of equality, ordering and ShallowCopyFrom.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false)]
    public class ValueEqualityIgnoreAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property whose value is compared with ValueEquals using the value's runtime type,
    /// instead of with Equals.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false)]
    public class ValueEqualityRecurseAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property, Inherited = false)]
    public class ValueEqualityEnumerableAttribute : Attribute
    {
        /// <summary>
        /// Passed to CollectionEqualityHelper.AreEqual to choose between ordered and unordered
        /// collection comparison.
        /// </summary>
        public bool InOrder { get; set; }
    }

    public static class ValueEquality
    {
        public class Comparer<T> : IComparer<T>, System.Collections.IComparer
        {
            /// <summary>
            /// Properties are compared in the order reflection returns them, and the first
            /// difference decides. Comparison is ordinal on strings, so 10 sorts before 9, because
            /// "10" &lt; "9".
            /// </summary>
            public int Compare(T x, T y)
            {
                foreach (var p in GetProperties(typeof(T)))
                {
                    var result = string.Compare(
                        p.GetValue(x, null).ToStringSafe(),
                        p.GetValue(y, null).ToStringSafe(),
                        StringComparison.Ordinal);
                    if (result != 0) return result;
                }

                return 0;
            }

            public int Compare(object x, object y)
            {
                // Anything but exactly T is rejected, including subclasses, and a null argument
                // throws NullReferenceException.
                if (x.GetType() != typeof(T) || y.GetType() != typeof(T))
                    throw new NotImplementedException();

                return Compare((T)x, (T)y);
            }
        }

        public static bool EqualsNullSafe<T>(this T a, T b)
        {
            // Two nulls are equal here. For value types, boxing makes this false, and the
            // comparison goes on to Equals.
            if (ReferenceEquals(a, b)) return true;

            if (a == null || b == null) return false;

            return a.Equals(b);
        }

        /// <summary>
        /// Null hashes to 1.
        /// </summary>
        public static int GetHashCodeSafe<T>(this T obj) => obj == null ? 1 : obj.GetHashCode();

        /// <summary>
        /// The comparison uses the static T, so for derived instances only the properties declared
        /// on T, or inherited by it, are compared.
        /// </summary>
        public static bool ValueEquals<T>(this T a, T b)
        {
            return ValueEquals(typeof(T), a, b);
        }

        private static bool ValueEquals(Type compareType, object a, object b)
        {
            // A reference check, so boxed value types only pass through the property walk.
            if (a == b) return true;

            if (a == null || b == null) return false;

            // Both values must be assignable to compareType.
            if (!compareType.IsAssignableFrom(a.GetType())) return false;
            // For the recursive case, b must match a's runtime type, so the same value in objects
            // of different types compares unequal.
            if (!compareType.IsAssignableFrom(b.GetType())) return false;

            foreach (var property in GetProperties(compareType))
            {
                var aValue = property.GetValue(a, null);
                var bValue = property.GetValue(b, null);

                if (aValue == null)
                {
                    if (bValue == null) continue;
                    return false;
                }

                var enumerable = (ValueEqualityEnumerableAttribute)property
                    .GetCustomAttributes(typeof(ValueEqualityEnumerableAttribute), true)
                    .Cast<ValueEqualityEnumerableAttribute>().FirstOrDefault();

                // Recurse is checked before Enumerable, so a property carrying both attributes is
                // compared recursively.
                if (property
                        .GetCustomAttributes(typeof(ValueEqualityRecurseAttribute), true)
                        .FirstOrDefault() != null)
                {
                    if (ValueEquals(aValue.GetType(), aValue, bValue)) continue;
                    return false;
                }

                if (enumerable != null)
                {
                    // Both values are treated as non-generic sequences and boxed to object before
                    // they are compared.
                    var aEnumerable = (aValue as System.Collections.IEnumerable).Cast<object>();
                    var bEnumerable = (bValue as System.Collections.IEnumerable).Cast<object>();

                    if (CollectionEqualityHelper.AreEqual(aEnumerable, bEnumerable, enumerable.InOrder)) continue;
                    return false;
                }

                // Without either attribute, the a value's Equals decides. Reference types that do
                // not override Equals compare by reference.
                if (!aValue.Equals(bValue))
                {
                    return false;
                }
            }

            return true;
        }

        public static void ShallowCopyFrom<T>(this T destination, T source)
        {
            // A null destination fails at GetType instead.
            if (source == null) throw new ArgumentNullException(nameof(source));

            // The property list comes from the destination's runtime type. Each value is moved
            // through the GetPropertyValue and SetPropertyValue extensions.
            foreach (var propertyName in GetProperties(destination.GetType()).Select(p => p.Name))
            {
                destination.SetPropertyValue(propertyName, source.GetPropertyValue(propertyName));
            }
        }

        /// <summary>
        /// Requiring both getter and setter keeps computed and read-only properties out of
        /// equality, ordering and copying alike.
        /// </summary>
        private static IReadOnlyList<PropertyInfo> GetProperties(Type compareType) =>
            compareType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
            .Where(f => f.CanRead && f.CanWrite &&
                f.GetCustomAttributes(typeof(ValueEqualityIgnoreAttribute), true).FirstOrDefault() == null &&
                f.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).FirstOrDefault() == null)
                .ToArray();
    }
}
