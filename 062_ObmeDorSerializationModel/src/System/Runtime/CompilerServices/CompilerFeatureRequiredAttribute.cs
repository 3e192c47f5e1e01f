/*
 * Internal attribute taking a feature name, which its constructor discards.
 */
namespace System.Runtime.CompilerServices
{
    internal class CompilerFeatureRequiredAttribute : Attribute
    {
        public CompilerFeatureRequiredAttribute(string feature)
        {
        }
    }
}
