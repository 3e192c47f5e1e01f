/*
 * Declares an asynchronous query, through a data source proxy, of the columns that a query string
 * yields. It takes the query text, the settings, a read-only list of query arguments, a proxy
 * timeout, a Serilog logger and a CancellationToken, and resolves to a read-only list of
 * SourceColumn.
 */
using System.Collections.Generic;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceQueryClient
{
    Task<IReadOnlyList<SourceColumn>> QueryColumns(IDataSourceProxyConnectionInfo dataSource, string query, DataSourceSettingCollection dataSourceSettingsDto,
        IReadOnlyList<QueryArgument> arguments, System.TimeSpan proxyTimeout, Serilog.ILogger logger, CancellationToken cancellationToken);
}
