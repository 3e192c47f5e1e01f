/*
 * Abstract base for error-severity rules that pass exactly when a pipeline reference is valid. The
 * context and reference are fixed at construction, and subclasses supply only the code and the
 * message arguments.
 */
#nullable enable

using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.ProcessScript;

internal abstract class ProcessScriptPipelineReferenceIsResolvableValidationRule : IValidationRule
{
    protected readonly IPipelineReference PipelineReference;

    protected ProcessScriptPipelineReferenceIsResolvableValidationRule(IValidationContext validationContext,
        IPipelineReference pipelineReference)
    {
        PipelineReference = pipelineReference;
        ValidationContext = validationContext;
    }
    
    public abstract Enum Code { get; }
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public abstract IStringFormatArguments MessageArguments { get; }

    /// <summary>
    /// Always returns true or false, never null, and reads IsValid each time it is called rather
    /// than at construction.
    /// </summary>
    public bool? Validate()
    {
        return PipelineReference.IsValid;
    }
}
