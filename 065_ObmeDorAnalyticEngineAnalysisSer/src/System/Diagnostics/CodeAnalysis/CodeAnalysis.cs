namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Compiler support for net48 (nullable analysis): the output is not null even where the type allows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, Inherited = false)]
    internal sealed class NotNullAttribute : Attribute
    {
    }
}
