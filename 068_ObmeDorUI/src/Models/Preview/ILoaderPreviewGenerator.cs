/*
 * Previews loader data. Preview names no data source, so it works from what the instance already
 * holds, while PreviewSpecificTable takes a data source reference and a table id.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.Preview
{
    public interface ILoaderPreviewGenerator
    {
        Task<IPreviewResultViewModel> Preview(int rowLimit, bool useProcessedDataIfAvailable, CancellationToken cancellationToken);

        Task<IPreviewResultViewModel> PreviewSpecificTable(IDataSourceReference dataSource, VirtualTableId tableId, int rowLimit, CancellationToken cancellationToken);
    }
}
