/*
 * Decides, as a bool, whether a staging table preview is stale, given the preview definition and a
 * repository of published staging tables.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IStagingTablePreviewStateManager
    {
        bool IsStale(
            IStagingTablePreviewDefinition previewDefinition,
            IDataSupplierPipelinePublishedStagingTableRepository publishedTableRepository,
            CancellationToken cancellationToken);
    }
}
