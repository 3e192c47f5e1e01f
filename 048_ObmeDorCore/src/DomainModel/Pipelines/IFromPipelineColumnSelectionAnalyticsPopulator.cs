/*
 * Populates analytics for selected columns of a pipeline with a from-pipeline loader; it needs
 * only the pipeline and the column ids, and runs synchronously.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IFromPipelineColumnSelectionAnalyticsPopulator
{
    void PopulateColumnAnalytics(IPipeline<IFromPipelineLoader> pipeline, IEnumerable<ColumnId> columnIds);
}
