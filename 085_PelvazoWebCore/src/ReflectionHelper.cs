/*
 * Extension helpers for reflecting over public properties and for converting between strings and
 * typed values. GetPublicProperties walks an interface's whole inheritance graph, because
 * reflection on an interface reports only the properties that interface declares itself.
 * ConvertFromString and ConvertToString are mirror conversions: each checks in turn for special
 * types (enums and nullable enums on the parsing side, Guid and Guid?, and Maybe<>) before falling
 * back to Convert.ChangeType. IndexStringToArray applies ConvertFromString to each indexer
 * argument using the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.IO;
using Pelvazo.Time;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public static class ReflectionHelper
    {
        public static IEnumerable<PropertyInfo> GetPublicProperties(this Type type)
        {
            if (type.IsInterface)
            {
                // since this is an interface, retrieve all interfaces and interfaces of those interfaces, etc.
                // so that we can find ALL public properties defined in any interface that this type implements.

                // use a list instead of a HashSet since we want to preserve a certain ordering, so that
                // properties defined by 'base interfaces' are placed before properties defined in 'sub interfaces'
                var allProperties = new List<PropertyInfo>();                                
                var allInterfaces = new List<Type>();
                var queue = new Queue<Type>();
                allInterfaces.Add(type);                
                queue.Enqueue(type);

                while (queue.Count > 0)
                {                    
                    var current = queue.Dequeue();
                    foreach (Type interfaceType in current.GetInterfaces())
                    {
                        // The Contains check stops an interface reached along two inheritance
                        // paths from being queued twice.
                        if (!allInterfaces.Contains(interfaceType))
                        {
                            allInterfaces.Add(interfaceType);
                            queue.Enqueue(interfaceType);
                        }
                    }

                    var declaredProps = current.DeclaredProperties().Where(x => !allProperties.Contains(x));
                    // Inserting at the front puts interfaces dequeued later first. For IB : IA, IB
                    // gives [B1], then IA gives [A1, B1], so base interface properties come first.
                    allProperties.InsertRange(0, declaredProps);
                }
                
                return allProperties;
            }
            
            // Classes and structs already report inherited public instance properties from
            // GetProperties, so no graph walk is needed.
            return type.DeclaredProperties();
        }
        
        private static IEnumerable<PropertyInfo> DeclaredProperties(this Type type)
        {
            return type.GetProperties(
                BindingFlags.Public
                | BindingFlags.Instance
                | BindingFlags.FlattenHierarchy
                );
        }

        /// <summary>
        /// Values and types are paired by position, so indexerType needs at least as many entries
        /// as indexValues, or indexing it throws.
        /// </summary>
        public static object[] IndexStringToArray(this IEnumerable<string> indexValues, Type[] indexerType)
        {
            return indexValues
                .Select((ind, i) => ind
                    .ConvertFromString(indexerType[i], CultureInfo.InvariantCulture))
                .ToArray();
        }

        public static object ConvertFromString(this string value, Type type, CultureInfo culture)
        {
            // Enum.Parse accepts either a member name or a numeric string, and it is
            // case-sensitive.
            if (type. IsEnum)
                return Enum.Parse(type, value);

            Type underlyingNullableOfType = Nullable.GetUnderlyingType(type);
            // since the types will be different, check underlying nullable type as well
            bool innerTypeIsEnum = underlyingNullableOfType != null && underlyingNullableOfType.IsEnum;            
            // A nullable enum's type is Nullable<T>, not an enum, so it misses the check above.
            // Here, null or an empty string becomes null rather than a parse error.
            if (innerTypeIsEnum)
            {
                bool isEmptyNullableEnum = string.IsNullOrEmpty(value);
                if (isEmptyNullableEnum)                    
                    return null;

                return Enum.Parse(underlyingNullableOfType, value);
            }

            bool isGuidType = type == typeof(Guid) || type == typeof(Guid?);
            if (isGuidType)
                return value.SafeNullable<string, Guid>(Guid.Parse);
            
            // The inner value is converted recursively. A null string gives a null inner value,
            // which CreateMaybe turns into an empty Maybe.
            bool typeIsMaybe = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Maybe<>);
            if (typeIsMaybe)
            {
                Type innerType = type.GenericTypeArguments.First();
                object innerValue = value == null ? null : value.ConvertFromString(innerType, culture);
                return CreateMaybe(type, innerValue);
            }

            // Convert.ChangeType needs the value to convert to the target type through
            // IConvertible, and the culture controls number and date formats.
            return Convert.ChangeType(value, type, culture);
        }

        private static object CreateMaybe(Type type, object innerValue)
        {
            ConstructorInfo maybeConstructor = FindMaybeConstructor(type);
            // The constructor gets the value and a has-value flag. For Maybe<int> and "5", that is
            // (5, true); for a null string, it is (null, false).
            return maybeConstructor.Invoke(new[] {innerValue, innerValue != null});
        }

        private static ConstructorInfo FindMaybeConstructor(Type type)
        {
            // CreateMaybe passes two arguments, so the constructor returned here must accept a
            // value and a boolean flag, in that order.
            return type.GetConstructors().First();
        }

        public static string ConvertToString(this object value, Type type, CultureInfo culture)
        {
            bool isGuidType = type == typeof(Guid) || type == typeof(Guid?);
            if (isGuidType)
                return value == null ? null : value.ToString();
            
            bool typeIsMaybe = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Maybe<>);
            // The dynamic cast binds T at runtime from the actual Maybe<T> instance, so the
            // generic overload below can be called without knowing T at compile time.
            if (typeIsMaybe)
                return ConvertMaybeToString((dynamic) value, culture);
                        
            return (string) Convert.ChangeType(value, typeof (string), culture);
        }

        private static string ConvertMaybeToString<T>(Maybe<T> value, CultureInfo culture)
        {
            // The result of Maybe.Or, with default(T) as the alternative, is converted as type T.
            // So the conversion recurses through the same special cases.
            return Maybe.Or(value, default(T)).ConvertToString(typeof (T), culture);
        }
    }
}
