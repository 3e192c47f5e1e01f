// This file is used by Code Analysis to maintain compatibility with C# language features that need to be manually re-defined
// for older Target Frameworks. 

#pragma warning disable

namespace Microsoft.CodeAnalysis
{
    using System;

    /// <summary>Used to indicate a symbol is embedded in the current compilation.</summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
        public EmbeddedAttribute()
        { }
    }
}
// This file is used by Code Analysis to maintain compatibility with C# language features that need to be manually re-defined
// for older Target Frameworks. 

#pragma warning disable

namespace System.Runtime.CompilerServices
{
    using System;

    /// <summary>
    /// Reserved to be used by the compiler for tracking metadata.
    /// This class should not be used by developers in source code.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Version holds the ref safety rules setting the compiler passes in.
        /// </summary>
        public RefSafetyRulesAttribute(int b) => Version = b;

        public int Version { get; }
    }
}
// This file is used by Code Analysis to maintain compatibility with C# language features that need to be manually re-defined
// for older Target Frameworks. 

#pragma warning disable

namespace System.Runtime.CompilerServices
{
    using System;

    /// <summary>
    /// Reserved to be used by the compiler for tracking metadata.
    /// This class should not be used by developers in source code.
    /// </summary>
    [System.AttributeUsage(
          System.AttributeTargets.Class
        | System.AttributeTargets.Field
        | System.AttributeTargets.Event
        | System.AttributeTargets.Parameter
        | System.AttributeTargets.Property
        | System.AttributeTargets.ReturnValue
        | System.AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited     = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// A single byte applies one nullable state to the whole type; the array form gives one
        /// state per part of a generic or array type.
        /// </summary>
        public NullableAttribute(byte   b) => NullableFlags = new byte[] { b };
        public NullableAttribute(byte[] b) => NullableFlags = b;
    }
}
// This file is used by Code Analysis to maintain compatibility with C# language features that need to be manually re-defined
// for older Target Frameworks. 

#pragma warning disable

namespace System.Runtime.CompilerServices
{
    using System;

    /// <summary>
    /// Reserved to be used by the compiler for tracking metadata.
    /// This class should not be used by developers in source code.
    /// </summary>
    [System.AttributeUsage( AttributeTargets.Class
                          | AttributeTargets.Delegate
                          | AttributeTargets.Interface
                          | AttributeTargets.Method
                          | AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited     = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte b) => Flag = b;
    }
}
