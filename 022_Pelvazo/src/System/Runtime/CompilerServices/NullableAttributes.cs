using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// This class exists so that projects may use Nullable reference types
    /// with compilers that lack builtin support for that feature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Holds the byte exactly as passed; no check is made here.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte d)
        {
            Flag = d;
        }
    }

    /// <summary>
    /// This class exists so that projects may use Nullable reference types
    /// with compilers that lack builtin support for that feature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The single-byte form is stored as an array of length one, so readers handle only the
        /// array.
        /// </summary>
        public NullableAttribute(byte d)
        {
            NullableFlags = new byte[] { d };
        }

        public NullableAttribute(byte[] d)
        {
            // The array is stored as given, without a copy.
            NullableFlags = d;
        }
    }

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        /// <summary>
        /// The int is kept unchanged in Version.
        /// </summary>
        public RefSafetyRulesAttribute(int X) { this.Version = X; }
    }
}
