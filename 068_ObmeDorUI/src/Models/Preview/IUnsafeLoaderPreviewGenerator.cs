/*
 * Mirrors the signatures of ILoaderPreviewGenerator: a general preview with a row limit and a
 * processed data flag, and a preview of one named table.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.Preview
{
    public interface IUnsafeLoaderPreviewGenerator
    {
        Task<IPreviewResultViewModel> Preview(int rowLimit, bool useProcessedDataIfAvailable, CancellationToken cancellationToken);

        Task<IPreviewResultViewModel> PreviewSpecificTable(IDataSourceReference dataSource, VirtualTableId tableId, int rowLimit, CancellationToken cancellationToken);
    }
}
