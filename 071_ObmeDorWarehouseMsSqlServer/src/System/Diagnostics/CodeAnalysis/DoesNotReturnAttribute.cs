/*
 * Marks a method as never returning normally, for nullable flow analysis.
 */
namespace System.Diagnostics.CodeAnalysis;

[AttributeUsage(AttributeTargets.Method, Inherited=false)]
internal sealed class DoesNotReturnAttribute : Attribute
{
    public DoesNotReturnAttribute() {
    }
}
