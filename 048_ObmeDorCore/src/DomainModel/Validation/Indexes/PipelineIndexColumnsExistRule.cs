/*
 * Checks that one column listed by a pipeline index still resolves in the pipeline table schema.
 * There is one rule instance per index column.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Indexes;

/// <summary>
/// Fails when a column an index lists no longer exists in the pipeline's schema
/// (ValidationCode.IndexColumnsSelectedNoLongerExist).
/// </summary>
public class PipelineIndexColumnsExistRule : IValidationRule
{
    private readonly IPipelineTableSchema _schema;
    private readonly IPipelineIndex _pipelineIndex;
    private readonly IPipelineIndexColumn _column;

    public PipelineIndexColumnsExistRule(IValidationContext validationContext, IPipelineTableSchema schema,
        IPipelineIndex pipelineIndex, IPipelineIndexColumn column)
    {
        _schema = schema;
        _pipelineIndex = pipelineIndex;
        _column = column;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.IndexColumnsSelectedNoLongerExist;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    /// <summary>
    /// The message names only the index, not the missing column.
    /// </summary>
    public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipelineIndex.Name);

    /// <summary>
    /// There is no applicability guard, so this rule always returns true or false, never null.
    /// </summary>
    public bool? Validate() => _column.Column.Resolve(_schema) is not null;
}
