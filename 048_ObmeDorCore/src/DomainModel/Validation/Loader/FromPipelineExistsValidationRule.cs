/*
 * Reports an error naming the source pipeline when a from-pipeline loader's source is not valid.
 * Validate and MessageArguments both read SourcePipeline each time they are called.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromPipelineExistsValidationRule : IValidationRule
{
    private readonly IFromPipelineLoader fromPipelineLoader;

    public FromPipelineExistsValidationRule(IValidationContext validationContext, IFromPipelineLoader loader)
    {
        fromPipelineLoader = loader;
        this.ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.MissingSourcePipeline;
    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(fromPipelineLoader.SourcePipeline.Name);

    public bool? Validate()
    {
        // Uses the pipeline's own IsValid result and adds no further check.
        return fromPipelineLoader.SourcePipeline.IsValid;
    }
}
