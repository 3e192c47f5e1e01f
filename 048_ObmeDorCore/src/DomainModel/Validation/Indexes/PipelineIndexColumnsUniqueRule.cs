/*
 * Judges one column of one index at a time: Validate looks up that column's id in the supplied
 * grouping and reports any failure under the index's name.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Indexes;

/// <summary>
/// Fails when a column is listed more than once in one index; the lookup groups the index's
/// columns by column id.
/// </summary>
public class PipelineIndexColumnsUniqueRule : IValidationRule
{
    private readonly ILookup<ColumnId, IPipelineIndexColumn> _lookup;
    private readonly IPipelineIndex _pipelineIndex;
    private readonly IPipelineIndexColumn _column;

    public PipelineIndexColumnsUniqueRule(IValidationContext validationContext, ILookup<ColumnId, IPipelineIndexColumn> lookup,
        IPipelineIndex pipelineIndex, IPipelineIndexColumn column)
    {
        _lookup = lookup;
        _pipelineIndex = pipelineIndex;
        _column = column;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.IndexColumnsUnique;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments(_pipelineIndex.Name);

    /// <summary>
    /// ILookup's indexer returns an empty group for an id it lacks rather than throwing, so a
    /// lookup built from other columns gives this rule an empty sequence to judge.
    /// </summary>
    public bool? Validate() => _lookup[_column.Column.ColumnId].IsSingular();
}
