using System;
using Pelvazo.Text;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.Core.DomainModel.Validation.Indexes;

/// <summary>
/// Fails when a user index has an empty or blank name (written from PipelineIndexRulesProvider
/// and ValidationCode.NonEmptyIndexName).
/// </summary>
public class PipelineIndexNonEmptyNameRule : IValidationRule
{
    private readonly IPipelineIndex _pipelineIndex;

    public PipelineIndexNonEmptyNameRule(IValidationContext validationContext, IPipelineIndex pipelineIndex)
    {
        _pipelineIndex = pipelineIndex;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.NonEmptyIndexName;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate() => _pipelineIndex.Name.IsNotEmptyOrWhiteSpace();
}
