/*
 * Defines the attribute that marks members declared with the required modifier.
 */
using System;
namespace System.Runtime.CompilerServices
{
    internal class RequiredMemberAttribute : Attribute {}
}
