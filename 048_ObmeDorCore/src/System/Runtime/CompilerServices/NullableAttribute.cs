/*
 * Defines an attribute holding an array of nullability byte flags, built from one flag or from a
 * whole array.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
internal sealed class NullableAttribute : Attribute
{
    public readonly byte[] NullableFlags;

    /// <summary>
    /// Wraps the single flag in a one-element array, so NullableFlags is always an array.
    /// </summary>
    public NullableAttribute(byte flag)
    {
        NullableFlags = [flag];
    }
    /// <summary>
    /// Stores the caller's array reference itself, so later changes to it show through.
    /// </summary>
    public NullableAttribute(byte[] flags)
    {
        NullableFlags = flags;
    }
}
