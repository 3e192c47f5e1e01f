/*
 * Defines an internal attribute that stores nullability flags as a byte array and may be applied
 * once to classes, members, parameters, return values or generic parameters.
 */
namespace System.Runtime.CompilerServices
{
#pragma warning disable SA1403
#pragma warning disable SA1649
    using global::System;

    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte a)
        {
            // A single byte is wrapped in a one-element array, so readers always find an array.
            this.NullableFlags = new byte[] { a };
        }

        public NullableAttribute(byte[] a)
        {
            // The caller's array is kept as given, and null stays null.
            this.NullableFlags = a;
        }
    }
#pragma warning restore SA1649
#pragma warning restore SA1403
}
