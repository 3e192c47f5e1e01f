/*
 * Defines internal attribute types the C# compiler looks up by name.
 */
namespace System.Diagnostics.CodeAnalysis;

[AttributeUsage(AttributeTargets.Method, Inherited = false)]
internal sealed class DoesNotReturnAttribute : Attribute;

internal class SetsRequiredMembersAttribute : Attribute;
