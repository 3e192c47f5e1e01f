/*
 * Runs a SQL expression against a configured data source and returns a data table with source
 * columns, sized by a preview size value.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.Preview
{
    public interface IDataSourceSqlPreviewGenerator
    {
        Task<DataTableWithSourceColumns> Preview(IConfiguredDataSource dataSource, string sqlExpression, SourcePreviewSize previewSize, CancellationToken cancellationToken);
    }
}
