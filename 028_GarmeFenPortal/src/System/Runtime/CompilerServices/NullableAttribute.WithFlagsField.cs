/*
 * Declares an internal attribute that holds nullability annotations as a byte array. The
 * single-byte constructor wraps its value in a one-element array, so readers always see
 * NullableFlags as an array. The attribute can be applied once per target.
 */
#nullable enable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
            AttributeTargets.Class |
            AttributeTargets.Event |
            AttributeTargets.Field |
            AttributeTargets.GenericParameter |
            AttributeTargets.Parameter |
            AttributeTargets.Property |
            AttributeTargets.ReturnValue,
            AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte value)
        {
            NullableFlags = new byte[] { value };
        }

        public NullableAttribute(byte[] value)
        {
            NullableFlags = value;
        }
    }
}
