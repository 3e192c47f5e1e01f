/*
 * Empty marker attribute that holds no state and takes no arguments.
 */
namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : System.Attribute
{
    public EmbeddedAttribute() { }
}
