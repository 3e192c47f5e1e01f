namespace System.Diagnostics.CodeAnalysis;

/// <summary>
/// Compiler support for net48: the return value is not null whenever the named parameter is not
/// null. Only marks code for flow analysis.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = true, Inherited = false)]
internal sealed class NotNullIfNotNullAttribute(string parameterName) : Attribute
{
    public string ParameterName { get; } = parameterName;
}
