/*
 * Compiler-matched marker; its constructor discards the feature name argument.
 */
namespace System.Runtime.CompilerServices;

internal class CompilerFeatureRequiredAttribute : Attribute
{
    public CompilerFeatureRequiredAttribute(string feature)
    {
    }
}
