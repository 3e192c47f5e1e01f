/*
 * Declares three internal, sealed attributes in System.Runtime.CompilerServices. Each one only
 * stores its constructor argument in a public readonly field. The AttributeUsage settings limit
 * where each attribute may be placed, and none of them allows repeats or inheritance.
 */
namespace System.Runtime.CompilerServices
{
    // Needed to compile the project against .net framework

    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Wraps the single byte in a one-element array, so this overload never leaves
        /// NullableFlags null; passing 1 gives an array of length 1 holding 1.
        /// </summary>
        public NullableAttribute(byte c) => NullableFlags = new byte[] { c };
        /// <summary>
        /// Keeps the caller's array reference without copying it, so later changes to that array
        /// show through NullableFlags, and a null argument leaves the field null.
        /// </summary>
        public NullableAttribute(byte[] c) => NullableFlags = c;
    }

    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Delegate |
        AttributeTargets.Method |
        AttributeTargets.Interface,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte c) => Flag = c;
    }

    [AttributeUsage(
        AttributeTargets.Module,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Holds the constructor argument unchanged; the usage attribute above allows this
        /// attribute only on a module.
        /// </summary>
        public readonly int Version;

        public RefSafetyRulesAttribute(int c) => Version = c;
    }
}
