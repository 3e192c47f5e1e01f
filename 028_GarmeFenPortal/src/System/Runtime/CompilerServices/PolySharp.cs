/*
 * Declares internal attribute types in the namespaces where the C# compiler looks for its
 * nullable-context, nullable, ref-safety-rules and embedded markers. Each type with fields only
 * stores its constructor arguments in public readonly fields and has no other behavior.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false, AllowMultiple = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }
}
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, Inherited = false, AllowMultiple = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Wraps the single flag in a one-element array, so both constructors expose the same array
        /// shape.
        /// </summary>
        public NullableAttribute(byte flag)
        {
            NullableFlags = new[] { flag };
        }

        /// <summary>
        /// Stores the caller's array itself rather than a copy, so later changes to that array show
        /// through NullableFlags.
        /// </summary>
        public NullableAttribute(byte[] flags)
        {
            NullableFlags = flags;
        }
    }
}
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, Inherited = false, AllowMultiple = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version)
        {
            Version = version;
        }
    }
}
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
