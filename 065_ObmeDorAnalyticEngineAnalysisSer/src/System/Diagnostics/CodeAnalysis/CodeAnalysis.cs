namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Compiler support for net48 (nullable analysis): the output is not null even where the type allows it. Methods
    /// take it too: the code marks methods whose result is never null with it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Method, Inherited = false)]
    internal sealed class NotNullAttribute : Attribute
    {
    }
}
