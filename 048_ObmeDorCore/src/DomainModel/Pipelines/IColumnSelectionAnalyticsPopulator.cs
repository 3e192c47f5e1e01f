/*
 * Populates analytics for selected columns of a pipeline whose loader supports column selection,
 * asynchronously and cancellably, unlike the synchronous from-data-source and from-pipeline
 * variants.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IColumnSelectionAnalyticsPopulator
{
    Task PopulateColumnAnalytics(IPipeline<ILoaderWithColumnSelection> pipeline, IEnumerable<ColumnId> columnIds, CancellationToken cancellationToken);
}
