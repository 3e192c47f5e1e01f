/*
 * Internal declarations of compiler-recognised attributes, so DoesNotReturn and
 * SetsRequiredMembers can be used here.
 */
namespace System.Diagnostics.CodeAnalysis;

[AttributeUsage(AttributeTargets.Method, Inherited = false)]
internal sealed class DoesNotReturnAttribute : Attribute
{
    public DoesNotReturnAttribute() { }
}

#pragma warning disable CA1852 // Seal internal types
internal class SetsRequiredMembersAttribute : Attribute
#pragma warning restore CA1852
{
}
