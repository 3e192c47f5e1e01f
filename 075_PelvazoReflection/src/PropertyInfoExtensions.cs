/*
 * Reflection helpers that read attributes from members, properties and enum values, and turn a
 * lambda such as () => obj.Name into the string "Name". The name lookups share one static
 * dictionary. Its custom comparer treats lambdas that read the same member as the same key, so
 * repeated calls with freshly built expression trees hit the cache. Access to the dictionary is
 * guarded by locking on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Pelvazo.Reflection
{
    public static class PropertyInfoExtensions
    {
        /// <summary>
        /// LambdaExpression does not override equality, so entries are keyed by the member
        /// the body reads.
        /// </summary>
        private static readonly IDictionary<LambdaExpression, string> PropertyNameLookup = 
            new Dictionary<LambdaExpression, string>(new MemberKeyComparer());

        private sealed class MemberKeyComparer : IEqualityComparer<LambdaExpression>
        {
            /// <summary>
            /// When neither body is a member access, both sides yield null and compare equal. Such
            /// lambdas are never stored, because InnerGetPropertyName throws before it adds them.
            /// </summary>
            public bool Equals(LambdaExpression x, LambdaExpression y)
                => ReferenceEquals(x, y) || (x?.Body as MemberExpression)?.Member == (y?.Body as MemberExpression)?.Member;

            /// <summary>
            /// Lambdas with the same member get the same hash. Non-member bodies hash to 0.
            /// </summary>
            public int GetHashCode(LambdaExpression obj)
                => (obj?.Body as MemberExpression)?.Member?.GetHashCode() ?? 0;
        }

        public static IEnumerable<T> GetAttributes<T>(this MemberInfo memberInfo, bool inherit) 
            where T : Attribute 
            => Attribute.GetCustomAttributes(memberInfo, typeof(T), inherit).Cast<T>();

        /// <summary>
        /// Returns null when no public property has that name, or when the property lacks the
        /// attribute.
        /// </summary>
        public static T PropertyAttribute<T>(this Type type, string propertyName, bool inherit)
            where T : Attribute
        {
            var property = type.GetProperty(propertyName);
            return property == null ? default(T) : property.GetAttributes<T>(inherit).FirstOrDefault();
        }

        public static T EnumAttribute<T>(this Enum value) where T : Attribute
        {
            // ToString gives the field name only for a single defined value. An undefined value
            // such as (Color)99 gives "99", GetField finds nothing, and null is returned.
            var field = value.GetType().GetField(value.ToString());
            return field == null ? default(T) : field.GetAttributes<T>(false).FirstOrDefault();
        }

        /// <summary>
        /// For example, () =&gt; person.Name returns "Name".
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> property) => InnerGetPropertyName(property);
        public static string GetPropertyName<T, P>(Expression<Func<T, P>> property) => InnerGetPropertyName(property);
        /// <summary>
        /// The lock covers only the dictionary reads and writes. Two threads may both compute the
        /// same name, and the second write stores an identical value.
        /// </summary>
        private static string InnerGetPropertyName(LambdaExpression property)
        {
            string name;
            lock (PropertyNameLookup)
            {
                if (PropertyNameLookup.TryGetValue(property, out name)) return name;
            }

            // The body must be a bare member access. A lambda whose body is wrapped in a
            // conversion, as in x => (object)x.Age for a value-type Age, fails here.
            if (!(property.Body is MemberExpression body))
            {
                throw new ArgumentException("The lambda expression 'property' should point to a valid Property");
            }
            PropertyInfo propInfo = body.Member as PropertyInfo;
            // Field accesses are MemberExpressions too, but they are rejected here because only
            // PropertyInfo members are accepted.
            if (propInfo == null)
            {
                throw new ArgumentException("The lambda expression 'property' should point to a valid Property");
            }

            name = propInfo.Name;
            lock (PropertyNameLookup)
            {
                PropertyNameLookup[property] = name;
            }
            return name;
        }
    }
}
