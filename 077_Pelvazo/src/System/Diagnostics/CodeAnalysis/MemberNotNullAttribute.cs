using System;

namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Nullable-analysis attribute missing from .NET Framework 4.8; the compiler recognises it by
    /// name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    internal sealed class MemberNotNullAttribute : Attribute
    {
        public MemberNotNullAttribute(params string[] members)
        {
            Members = members;
        }

        public string[] Members { get; }
    }
}
