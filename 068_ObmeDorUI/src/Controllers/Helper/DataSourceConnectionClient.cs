/*
 * Sends a connection test for a data source's settings to that data source's proxy through the
 * generic data source client, and returns the keyed results the proxy reports.
 */
namespace ObmeDor.UI.Controllers.Helper
{
    using System;
    using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using Pelvazo.DataSource.Api.Common.Dto;
    using Pelvazo.DataSourceProcess.Api.Dto;
    using Pelvazo.DataSourceProcess.Api.Proxies;
    using ObmeDor.Core.Source;
    using ObmeDor.ModelUpdating;
    using TestConnectionResult = Pelvazo.DataSourceProcess.Api.Dto.TestConnectionResult;

    /// <summary>
    /// Autofac registers it as IDataSourceConnectionClient, with one instance per lifetime scope.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDataSourceConnectionClient) })]
    public class DataSourceConnectionClient : IDataSourceConnectionClient
    {
        private readonly IDataSourceClient client;

        public DataSourceConnectionClient(IDataSourceClient client)
        {
            this.client = client;
        }

        public Task<IReadOnlyList<KeyValuePair<string, TestConnectionResult>>> TestConnection(
            IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            // The proxy call uses the token that Get passes into the lambda, not cancellationToken
            // directly. Both the timeout and the outer token are handed to Get.
            return this.client.Get(
                dataSource,
                (IDataSourceProxy proxy, CancellationToken ct) => proxy.TestConnection(dataSourceSettingsDto, ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
