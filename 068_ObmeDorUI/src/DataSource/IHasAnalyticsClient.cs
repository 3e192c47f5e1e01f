/*
 * Declares an asynchronous, cancellable request for SourceAnalytics on one source table through a
 * data source proxy. It takes a read-only list of AnalyticsRequestColumn, the settings and a proxy
 * timeout, and the TableId alias binds the process API DTO type.
 */
using System.Threading;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Api.Dto;
using TableId = Pelvazo.DataSourceProcess.Api.Dto.TableId;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasAnalyticsClient
{
    Task<SourceAnalytics> GetSourceAnalytics(IDataSourceProxyConnectionInfo dataSource, TableId sourceTable, System.Collections.Generic.IReadOnlyList<AnalyticsRequestColumn> columns,
        DataSourceSettingCollection dataSourceSettingsDto, System.TimeSpan proxyTimeout, CancellationToken cancellationToken);
}
