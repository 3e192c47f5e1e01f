/*
 * Attribute carrying one nullability flag byte for a class, struct, method, interface or delegate;
 * at most one per target, and not inherited.
 */
#nullable enable
namespace System.Runtime.CompilerServices
{
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Struct |
        global::System.AttributeTargets.Method |
        global::System.AttributeTargets.Interface |
        global::System.AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : global::System.Attribute
    {
        /// <summary>
        /// Set once by the constructor and read-only afterwards.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte value) =>
            Flag = value;
    }
}
#nullable restore
