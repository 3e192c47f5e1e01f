/*
 * Declares an empty sealed attribute in Microsoft.CodeAnalysis, internal to this assembly.
 */
namespace Microsoft.CodeAnalysis
{
    sealed class EmbeddedAttribute : System.Attribute { }
}
