/*
 * Internal attribute the language places on types with required members.
 */
namespace System.Runtime.CompilerServices
{
    internal class RequiredMemberAttribute : Attribute
    {

    }
}
