/*
 * Declares an internal sealed attribute with no members, using braces.
 */
namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : global::System.Attribute
{
}
