/*
 * Reports whether a staging preview definition's summaries are equal; a warehouse command executor
 * and a cancellation token go in with each call.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IStagingTablePreviewSummaryComparer
    {
        bool SummariesEqual(IStagingTablePreviewDefinition previewDefinition, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken);
    }
}
