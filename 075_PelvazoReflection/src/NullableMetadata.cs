using System;
using System.Linq;
using System.Reflection;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// Reads the compiler's nullable reference annotations (the NullableAttribute / NullableContextAttribute it emits;
    /// read by name, since each assembly carries its own copies), which the .NET Framework has no API for.
    /// </summary>
    public static class NullableMetadata
    {
        private const byte Annotated = 2;

        /// <summary>
        /// Whether the parameter's (or return value's) reference type is declared nullable (<c>string?</c>).
        /// </summary>
        public static bool IsNullable(ParameterInfo parameter)
        {
            var own = NullableFlag(parameter.GetCustomAttributesData(), "System.Runtime.CompilerServices.NullableAttribute");
            if (own != null)
                return own == Annotated;

            // Without its own annotation the parameter takes the nearest nullable context: the method's, then the
            // declaring types' outwards.
            for (MemberInfo? scope = parameter.Member; scope != null; scope = scope.DeclaringType)
            {
                var context = NullableFlag(scope.GetCustomAttributesData(), "System.Runtime.CompilerServices.NullableContextAttribute");
                if (context != null)
                    return context == Annotated;
            }

            return false;
        }

        private static byte? NullableFlag(System.Collections.Generic.IEnumerable<CustomAttributeData> attributes, string attributeName)
        {
            var attribute = attributes.FirstOrDefault(a => a.AttributeType.FullName == attributeName);
            if (attribute == null || attribute.ConstructorArguments.Count == 0)
                return null;

            var argument = attribute.ConstructorArguments[0];
            return argument.Value switch
            {
                byte flag => flag,
                System.Collections.Generic.IReadOnlyCollection<CustomAttributeTypedArgument> flags when flags.Count > 0 => (byte)flags.First().Value,
                _ => null,
            };
        }
    }

    /// <summary>
    /// Attribute lookups on any attribute provider (e.g. System.Text.Json's JsonPropertyInfo.AttributeProvider).
    /// </summary>
    public static class AttributeProviderExtensions
    {
        public static T? GetCustomAttribute<T>(this ICustomAttributeProvider provider, bool inherit) where T : Attribute
            => provider.GetCustomAttributes(typeof(T), inherit).OfType<T>().FirstOrDefault();
    }
}
