/*
 * Flags a pipeline whose process script dependency is not a data script. The base rule performs
 * the type check against ExpectedScriptType, and this subclass supplies only the code, the
 * expected type and the message arguments.
 */
using System;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation.ProcessScript;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

internal class PipelineDoesNotDependOnStructureScriptValidationRule
    : ScriptDependencyIsExpectedTypeValidationRule
{
    readonly IMutableProcessScript _processScriptDependency;

    public PipelineDoesNotDependOnStructureScriptValidationRule(
        IValidationContext validationContext,
        IMutableProcessScript processScriptDependency
    )
        : base(validationContext, processScriptDependency)
    {
        _processScriptDependency = processScriptDependency;
    }

    public override Enum Code => ValidationCode.PipelineDependsOnStructureScript;
    /// <summary>
    /// The arguments are the pipeline's default-culture display name followed by the dependency
    /// script's name.
    /// </summary>
    public override IStringFormatArguments MessageArguments =>
        new StringFormatArguments(
            new[] { ValidationContext.Pipeline.Name.Display.DefaultCultureValue }
        ).Add(_processScriptDependency.Name);

    protected override ScriptType ExpectedScriptType => ScriptType.Data;
}
