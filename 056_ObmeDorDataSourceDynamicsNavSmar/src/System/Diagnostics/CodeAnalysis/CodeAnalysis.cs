/*
 * Declares empty attribute types under framework names for compiler features that look them up.
 */
namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
    }

    internal class SetsRequiredMembersAttribute : Attribute
    {
    }
}
