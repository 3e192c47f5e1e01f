/*
 * Defines an attribute that carries nullable-annotation flags as a byte array, built from either
 * one byte or a whole array.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte b)
        {
            // A single flag is wrapped in a one-element array.
            NullableFlags = new[] { b };
        }

        public NullableAttribute(byte[] bytes)
        {
            // Stores the caller's array reference itself, so later changes to it show through.
            NullableFlags = bytes;
        }
    }
}
