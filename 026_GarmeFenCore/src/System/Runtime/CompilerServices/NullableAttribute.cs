/*
 * Attribute holding nullability flag bytes for classes, members, parameters, return values and
 * generic parameters; at most one per target, and not inherited.
 */
#nullable enable
namespace System.Runtime.CompilerServices
{
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Parameter | global::System.AttributeTargets.ReturnValue | global::System.AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : global::System.Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// A single byte is stored as a one-element array, so both constructors give NullableFlags
        /// the same shape.
        /// </summary>
        public NullableAttribute(byte value) =>
            NullableFlags = new byte[] { value };

        public NullableAttribute(byte[] value) =>
            NullableFlags = value;
    }
}
#nullable restore
