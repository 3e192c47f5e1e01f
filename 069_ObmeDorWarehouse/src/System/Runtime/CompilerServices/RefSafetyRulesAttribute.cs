using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates that the ref safety rules of the annotated code are
    /// from a particular version of the C# language.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        /// <summary>
        /// Stores the C# language version whose ref safety rules the module follows.
        /// </summary>
        public RefSafetyRulesAttribute(int b) => Version = b;
    }
}
