/*
 * Declares previewing loader source data as a SampledDataTable, either in general at a given size
 * with a processed-data flag, or for one virtual table of a referenced data source.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IDependencyUpdatingLoaderSourcePreviewer
    {
        Task<SampledDataTable> Preview(SourcePreviewSize previewSize, bool useProcessedDataIfAvailable, CancellationToken cancellationToken);
        Task<SampledDataTable> PreviewSpecificTable(SourcePreviewSize previewSize, IDataSourceReference dataSource, VirtualTableId tableId, CancellationToken cancellationToken);
    }
}
