using System;
using System.Linq;
using System.Reflection;

using Pelvazo.Text;

namespace Pelvazo.Reflection
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Recurses into type arguments. For example, Dictionary&lt;string, List&lt;int&gt;&gt;
        /// becomes "Dictionary_String_List_Int32". An open definition such as List&lt;&gt; uses its
        /// parameter name and gives "List_T".
        /// </summary>
        public static string GetInstantiatedFriendlyName(this Type type)
        {
            var friendlyName = type.Name;
            if (type.IsGenericType)
            {
                // Strips the arity suffix, so "List`1" becomes "List".
                var trim = "`1234567890".ToCharArray();
                var args = type.GetGenericArguments()
                    .Select(t => t.GetInstantiatedFriendlyName())
                    .Join("_");
                friendlyName = friendlyName.TrimEnd(trim) + "_" + args;
            }
            return friendlyName;
        }

        public static bool IsInstanceOrSubclassOf(
            this Type type, Type typeToCompare)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            if (typeToCompare == null)
                throw new ArgumentNullException("typeToCompare");

            // Only class inheritance counts. A class that merely implements an interface type is
            // not matched unless it is that interface.
            return type == typeToCompare || type.IsSubclassOf(typeToCompare);
        }

        public static bool IsConcreteImplementationOf<TBase>(this Type type)
        {
            // Value types never qualify, because IsClass is false for them.
            return type.IsClass
                && !type.IsInterface
                && !type.IsAbstract
                && typeof(TBase).IsAssignableFrom(type);
        }

        public static PropertyInfo GetDeclaredOrInheritedProperty(this Type type, string propertyName)
        {
            // For classes, GetProperty already includes inherited public properties. For
            // interfaces it does not, so the interfaces they inherit are searched by hand.
            if (!type.IsInterface)
            {
                return type.GetProperty(propertyName);
            }

            // The inherited interfaces come before the type itself, so a same-named property on an
            // inherited interface is returned first.
            return type.GetInterfaces().Append(type)
                .SelectMany(t => t.GetProperties())
                .FirstOrDefault(p => p.Name == propertyName);
        }

        /// <summary>
        /// The receiver is the open generic. For example,
        /// typeof(IEnumerable&lt;&gt;).IsGenericAssignableFrom(typeof(List&lt;int&gt;)) is true.
        /// </summary>
        public static bool IsGenericAssignableFrom(this Type openGenericType, Type type)
            => type.GetClosedGenericTypeImplementation(openGenericType) != null;

        /// <summary>
        /// Determines whether the current type is derived from the specified open generic type.
        /// </summary>
        public static Type GetClosedGenericTypeImplementation(this Type type, Type openGenericType)
        {
            // Ends the walk once the base chain runs past object. The result is then null.
            if (type == null) return null;

            // Is this the type we are looking for
            if (type.IsGenericType && type.GetGenericTypeDefinition() == openGenericType) return type;

            // For a class definition only the base chain is walked. For example, with class Foo :
            // Base<int> and typeof(Base<>), this returns Base<int>.
            if (!openGenericType.IsInterface)
            {
                // Recursively check base class
                return type.BaseType.GetClosedGenericTypeImplementation(openGenericType);
            }

            // Check any applied interfaces
            return type.GetInterfaces()
                .Select(x => x.GetClosedGenericTypeImplementation(openGenericType))
                .FirstOrDefault(x => x != null);
        }

        /// <summary>
        /// True for int?, but false for string and for Nullable&lt;&gt; references.
        /// </summary>
        public static bool IsNullableType(this Type t)
            => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);
    }
}
