/*
 * Local declarations of compiler-recognized attributes, for frameworks that lack them.
 */
namespace System.Diagnostics.CodeAnalysis;

[AttributeUsage(AttributeTargets.Method, Inherited = false)]
internal sealed class DoesNotReturnAttribute : Attribute;

internal class SetsRequiredMembersAttribute : Attribute;
