/*
 * Asynchronously fetches the column schema of one virtual table from a configured data source,
 * applying setting overrides. It returns the columns as a read-only list.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public interface ISourceSchemaFetcher
{
    Task<IReadOnlyList<SourceSchemaColumn>> FetchSchema(IDataSourceSettingOverrides settings, VirtualTableId virtualTable, IConfiguredDataSource dataSource, CancellationToken cancellationToken);
}
