/*
 * Previews rows from a configured data source, taken either from a virtual table or from a raw SQL
 * expression; each method takes a row limit and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.Preview
{
    public interface IDataSourcePreviewGenerator
    {
        Task<IPreviewResultViewModel> Preview(IConfiguredDataSource dataSource, VirtualTableId tableId, int rowLimit, CancellationToken cancellationToken);

        Task<IPreviewResultViewModel> PreviewSql(IConfiguredDataSource dataSource, string sqlExpression, int rowLimit, CancellationToken cancellationToken);
    }
}
