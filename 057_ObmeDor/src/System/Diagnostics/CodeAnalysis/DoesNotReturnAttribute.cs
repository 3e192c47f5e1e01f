/*
 * Empty attribute types defined locally so code using these annotations compiles.
 */
namespace System.Diagnostics.CodeAnalysis;

[AttributeUsage(AttributeTargets.Method, Inherited = false)]
sealed internal class DoesNotReturnAttribute : Attribute
{
}

internal class SetsRequiredMembersAttribute : Attribute
{
}
