/*
 * Previews a virtual table of a configured data source asynchronously, given a filter clause
 * group, a preview size and setting overrides, and returns the data table together with its source
 * columns.
 */
using ObmeDor.Core.Source;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Preview;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSourceVirtualTablePreviewer
{
    Task<DataTableWithSourceColumns> Preview(
        IConfiguredDataSource dataSource,
        VirtualTableId virtualTableId,
        ClauseGroup<IClause> filter,
        SourcePreviewSize previewSize,
        IDataSourceSettingOverrides settingsOverrides,
        CancellationToken cancellationToken);
}
