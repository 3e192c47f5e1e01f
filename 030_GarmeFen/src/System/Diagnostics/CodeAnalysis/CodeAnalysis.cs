using System;

namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Marks a method that never returns normally, for null-state analysis.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
    }

    internal class SetsRequiredMembersAttribute : Attribute
    {
    }
}
