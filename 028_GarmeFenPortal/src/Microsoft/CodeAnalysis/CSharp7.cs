/*
 * Defines internal attribute types under the namespaces where C# finds them by name: a marker
 * attribute, two attributes holding nullable-annotation flags, and one holding a ref-safety rules
 * version.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute { }
}

namespace System.Runtime.CompilerServices
{
    [System.AttributeUsageAttribute(
        System.AttributeTargets.Class |
        System.AttributeTargets.Struct |
        System.AttributeTargets.Method |
        System.AttributeTargets.Interface |
        System.AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : System.Attribute
    {
        /// <summary>
        /// One flag that applies as the default across the annotated class, struct, method,
        /// interface or delegate.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }

    [System.AttributeUsageAttribute(
        System.AttributeTargets.Class |
        System.AttributeTargets.Field |
        System.AttributeTargets.Property |
        System.AttributeTargets.GenericParameter |
        System.AttributeTargets.Parameter |
        System.AttributeTargets.Event |
        System.AttributeTargets.ReturnValue,
        AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : System.Attribute
    {
        /// <summary>
        /// Holds one flag per type position; the single-byte constructor wraps its flag in a
        /// one-element array.
        /// </summary>
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte flag)
        {
            NullableFlags = new[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // The given array is stored as is, so later changes to it show through this field.
            NullableFlags = flags;
        }
    }

    [System.AttributeUsageAttribute(System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : System.Attribute
    {
        /// <summary>
        /// Version number of the ref safety rules, applied at module level only.
        /// </summary>
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
        {
            Version = version;
        }
    }
}
