/*
 * Asynchronously previews a loader's staging data.
 */
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ILoaderStagingPreviewer
{
    /// <summary>
    /// No pipeline or loader is passed in, so the implementation must already hold its target.
    /// </summary>
    Task<IDataTable> Preview(
        SourcePreviewSize previewSize,
        bool useProcessedDataIfAvailable,
        CancellationToken cancellationToken);
}
