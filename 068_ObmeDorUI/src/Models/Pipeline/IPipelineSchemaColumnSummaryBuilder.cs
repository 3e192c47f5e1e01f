/*
 * Builds one diff-view column node for a column, using the shared pipeline summary context.
 */
using ObmeDor.UI.Models.Pipeline.Summary.DiffView;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IPipelineSchemaColumnSummaryBuilder
    {
        ColumnNode Build(IColumn item, PipelineSummaryContext context);
    }
}
