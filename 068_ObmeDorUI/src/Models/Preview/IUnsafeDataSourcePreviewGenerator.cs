/*
 * Has the same two preview methods and parameter lists as IDataSourcePreviewGenerator: one for a
 * table and one for a SQL expression on a configured data source.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.Preview
{
    public interface IUnsafeDataSourcePreviewGenerator
    {
        Task<IPreviewResultViewModel> Preview(IConfiguredDataSource dataSource, VirtualTableId tableId, int rowLimit, CancellationToken cancellationToken);

        Task<IPreviewResultViewModel> PreviewSql(IConfiguredDataSource dataSource, string sqlExpression, int rowLimit, CancellationToken cancellationToken);
    }
}
