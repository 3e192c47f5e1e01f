#nullable enable

using System;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript;

/// <summary>
/// Given a script reference, checks that the referenced process script is pointed
/// at an appropriate script type for use.  Execution time scripts can only depend on
/// data; deployment scripts can only depend on structure.  Any other dependency is
/// invalid.
/// </summary>
public abstract class ScriptDependencyIsExpectedTypeValidationRule : IValidationRule
{
    /// <summary>
    /// Holds the resolved dependency. The caller only builds this rule for references that are
    /// valid and enabled.
    /// </summary>
    private readonly IMutableProcessScript ScriptDependency;

    protected ScriptDependencyIsExpectedTypeValidationRule(IValidationContext validationContext,
        IMutableProcessScript scriptDependency)
    {
        ScriptDependency = scriptDependency;
        ValidationContext = validationContext;
    }
    
    public abstract Enum Code { get; }
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public abstract IStringFormatArguments MessageArguments { get; }

    /// <summary>
    /// Each subclass fixes the one script type its dependencies must have; a match on any other
    /// type fails.
    /// </summary>
    protected abstract ScriptType ExpectedScriptType { get; }

    public bool? Validate()
    {
        // A plain equality test, so a dependency of any other type fails with Severity.Error.
        return ScriptDependency.ScriptType == ExpectedScriptType;
    }
}
