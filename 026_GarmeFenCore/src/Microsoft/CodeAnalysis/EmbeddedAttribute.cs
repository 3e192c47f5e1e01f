/*
 * Declares an empty, internal, sealed marker attribute in the Microsoft.CodeAnalysis namespace.
 */
#nullable enable
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}
#nullable restore
