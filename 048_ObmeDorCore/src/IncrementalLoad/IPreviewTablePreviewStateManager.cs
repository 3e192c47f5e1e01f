/*
 * Marks a staging table preview definition either as stale or as fresh; marking it fresh also
 * takes the PreviewSettings.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IPreviewTablePreviewStateManager
    {
        void MarkAsStale(IStagingTablePreviewDefinition previewDefinition);

        void MarkAsFresh(IStagingTablePreviewDefinition previewDefinition,
                         PreviewSettings previewSettings);
    }
}
