/*
 * Declares the nullable-metadata and ref-safety attribute types in System.Runtime.CompilerServices
 * for this assembly. Each has a constructor that stores its byte or int argument.
 * NullableAttribute takes one flag or an array of flags, NullableContextAttribute takes a single
 * flag, and RefSafetyRulesAttribute takes an int. Each declaration sets its own allowed targets,
 * and none of them may be repeated or inherited.
 */
namespace System.Runtime.CompilerServices
{
    [System.AttributeUsage(
        System.AttributeTargets.Class |
        System.AttributeTargets.Property |
        System.AttributeTargets.Field |
        System.AttributeTargets.Event |
        System.AttributeTargets.Parameter |
        System.AttributeTargets.ReturnValue |
        System.AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    sealed partial class NullableAttribute : Attribute
    {
        // Single flag value
        public NullableAttribute(byte a) { NullableFlags = new byte[] { a }; }

        /// <summary>
        /// The array form keeps a reference to the caller's array, with one flag per position in
        /// the annotated type. The single-flag constructor wraps its byte in a one-element array,
        /// so both forms are read the same way.
        /// </summary>
        public NullableAttribute(byte[] a) { NullableFlags = a; }
    }

    [System.AttributeUsage(
        System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Method | System.AttributeTargets.Interface | System.AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// A single flag that serves as the default nullability for members inside the annotated
        /// type or method.
        /// </summary>
        public NullableContextAttribute(byte a) { Flag = a; }
    }

    [System.AttributeUsage(
        System.AttributeTargets.Module,
        AllowMultiple = false,
        Inherited = false)]
    sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Allowed only on a module; it records the ref safety rules version as an int.
        /// </summary>
        public RefSafetyRulesAttribute(int a) { Version = a; }
    }
}
