using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// This interface shows how to read the source table
/// used in a data source table loader, which we do independently in order
/// to allows us to examine the entirety of the source table data and use
/// that to help determine if data source settings overrides should be transferred
/// to the model.
/// </summary>
public interface ILoaderSourcePreviewer
{
    /// <summary>
    /// The sampled pipelines set which tables are included in the sample.
    /// </summary>
    Task<SampledDataTable> Preview(
        SourcePreviewSize previewSize,
        bool useProcessedDataIfAvailable,
        IReadOnlyCollection<IPipeline> sampledPipelines,
        CancellationToken cancellationToken);

    /// <summary>
    /// Previews a table given explicitly, instead of the loader's own table.
    /// </summary>
    Task<SampledDataTable> PreviewSpecificTable(
        SourcePreviewSize previewSize,
        IReadOnlyCollection<IPipeline> sampledPipelines,
        IDataSourceReference dataSource,
        Pelvazo.DataSource.Api.Common.Schema.VirtualTableId tableId,
        System.Threading.CancellationToken cancellationToken);
}
