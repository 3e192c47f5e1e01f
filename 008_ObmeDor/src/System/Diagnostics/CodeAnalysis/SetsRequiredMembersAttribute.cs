/*
 * Marks a constructor as setting every required member.
 */
namespace System.Diagnostics.CodeAnalysis
{
    internal class SetsRequiredMembersAttribute : Attribute
    {
    }
}
