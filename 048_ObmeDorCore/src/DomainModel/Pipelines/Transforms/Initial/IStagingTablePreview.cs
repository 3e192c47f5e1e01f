/*
 * Decides whether a staging table can be used for a preview. It checks the preview definition
 * against the published staging table repository and the preview state manager, and the check can
 * be cancelled.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IStagingTablePreview
    {
        bool CanBeUsedForPreview(IStagingTablePreviewDefinition previewDefinition, IDataSupplierPipelinePublishedStagingTableRepository tableRepository, IStagingTablePreviewStateManager processTablePreviewStateManager, CancellationToken cancellationToken);
    }
}
