using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.Core.DomainModel.Validation.Indexes;

/// <summary>
/// Fails when a user index has no columns (ValidationCode.IndexColumnsMustExist); the columns an
/// index lists but the schema no longer has are PipelineIndexColumnsExistRule's.
/// </summary>
public class PipelineIndexHasColumnsRule : IValidationRule
{
    private readonly IPipelineIndex _pipelineIndex;

    public PipelineIndexHasColumnsRule(IValidationContext validationContext, IPipelineIndex pipelineIndex)
    {
        _pipelineIndex = pipelineIndex;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.IndexColumnsMustExist;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipelineIndex.Name);

    public bool? Validate() => _pipelineIndex.Columns.Any();
}
