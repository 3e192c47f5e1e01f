/*
 * Gives the nullable-annotation attributes their constructors. NullableAttribute stores its flags
 * as a byte array, and NullableContextAttribute stores one byte as its flag. Both attributes are
 * sealed, single-use and not inherited.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
		AttributeTargets.Class       | AttributeTargets.Property | AttributeTargets.Field |
        AttributeTargets.Event       | AttributeTargets.Parameter | AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false, Inherited = false)]
    sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Wraps the single byte in a one-element array, so passing 1 yields NullableFlags of { 1
        /// }, the same shape the array overload produces.
        /// </summary>
        public NullableAttribute(byte nullability)          => NullableFlags = new[] { nullability };
        public NullableAttribute(byte[] nullabilities)      => NullableFlags = nullabilities;
    }

    [AttributeUsage(
		AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method |
        AttributeTargets.Interface | AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    sealed partial class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte nullability)   => Flag = nullability;
    }
}
