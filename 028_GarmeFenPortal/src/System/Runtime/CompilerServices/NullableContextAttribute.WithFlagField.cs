/*
 * Declares an internal attribute holding one byte as the default nullability for a class,
 * delegate, interface, method or struct. It can be applied once per target.
 */
#nullable enable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
            AttributeTargets.Class |
            AttributeTargets.Delegate |
            AttributeTargets.Interface |
            AttributeTargets.Method |
            AttributeTargets.Struct,
            AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte value)
        {
            Flag = value;
        }
    }
}
