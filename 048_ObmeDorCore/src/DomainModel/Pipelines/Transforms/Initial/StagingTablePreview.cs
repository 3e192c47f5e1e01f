/*
 * Reports whether a staging table can serve a preview by asking the state manager whether it is
 * stale and negating the answer; the table repository and token are passed straight through.
 */
using Autofac.AttributeExtensions;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// Registered as one shared instance for IStagingTablePreview.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IStagingTablePreview) })]
    public class StagingTablePreview : IStagingTablePreview
    {
        public bool CanBeUsedForPreview(
            IStagingTablePreviewDefinition previewDefinition,
            IDataSupplierPipelinePublishedStagingTableRepository tableRepository,
            IStagingTablePreviewStateManager processTablePreviewStateManager,
            CancellationToken cancellationToken)
        {
            return !processTablePreviewStateManager.IsStale(
                previewDefinition,
                tableRepository,
                cancellationToken);
        }
    }
}
