/*
 * Declares an internal sealed attribute with no members, using semicolon syntax.
 */
namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : global::System.Attribute;
