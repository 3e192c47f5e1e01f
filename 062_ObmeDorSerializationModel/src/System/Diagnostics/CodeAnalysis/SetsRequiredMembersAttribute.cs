/*
 * Internal attribute marking constructors that set every required member.
 */
namespace System.Diagnostics.CodeAnalysis
{
    internal class SetsRequiredMembersAttribute : Attribute
    {

    }
}
