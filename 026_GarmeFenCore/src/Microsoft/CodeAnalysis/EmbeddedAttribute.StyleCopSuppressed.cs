/*
 * Declares an empty internal attribute class with only a parameterless constructor.
 */
namespace Microsoft.CodeAnalysis
{
#pragma warning disable SA1403
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
#pragma warning restore SA1403
}
