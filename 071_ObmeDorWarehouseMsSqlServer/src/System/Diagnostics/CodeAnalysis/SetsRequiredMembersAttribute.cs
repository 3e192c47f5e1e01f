/*
 * Marks constructors that set all required members, for callers.
 */
namespace System.Diagnostics.CodeAnalysis;

internal class SetsRequiredMembersAttribute : Attribute
{
}
