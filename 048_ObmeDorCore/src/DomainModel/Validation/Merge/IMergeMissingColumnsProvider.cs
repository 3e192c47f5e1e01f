/*
 * Takes a pipeline, column id and name pairs, and a common output step hydrater, and yields the
 * display names of missing columns.
 */
namespace ObmeDor.Core.DomainModel.Validation.Merge
{
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

using System.Collections.Generic;

public interface IMergeMissingColumnsProvider
{
    IEnumerable<DisplayName> MissingColumns(IPipelineState pipeline, IEnumerable<(ColumnId ColumnId, DisplayName ColumnName)> columns, ICommonOutputStepTemplateReferenceHydrater commonOutputStepHydrater);
}
}
