/*
 * Asks a data source's proxy process which of the given tables support row deletes. The one method
 * passes a lambda that calls GetSupportedRowDeleteTables on an IDetectSupportedRowDeleteTables
 * proxy to the injected client's Get, along with the connection info, timeout, logger and
 * cancellation token unchanged.
 */
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] {typeof(IDetectSupportedRowDeleteTablesClient) })]
    public class DetectSupportedRowDeleteTablesClient : IDetectSupportedRowDeleteTablesClient
    {
        private readonly IDataSourceClient client;

        public DetectSupportedRowDeleteTablesClient(IDataSourceClient client)
        {
            this.client = client;
        }

        public Task<DataSourceTables> GetSupportedRowDeleteTables(IDataSourceProxyConnectionInfo dataSource, DataSourceTables dataSourceTables,
            DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, Serilog.ILogger logger, CancellationToken cancellationToken)
        {
            // The lambda captures the tables and settings DTOs, while the proxy instance and the
            // token ct are supplied by Get, which also receives the timeout and logger.
            return this.client.Get<DataSourceTables, IDetectSupportedRowDeleteTables>(
                dataSource, (proxy, ct) => proxy.GetSupportedRowDeleteTables(dataSourceTables, dataSourceSettingsDto, ct), proxyTimeout, logger, cancellationToken);
        }
    }
}
