/*
 * Asks a data source process for its default name. The generic data source client connects to the
 * process described by the connection info and gives the lambda an IHasCustomDefaultNameProxy
 * together with a cancellation token. The lambda forwards the settings DTO, and the timeout and
 * the caller's token go to the client. One instance exists per lifetime scope.
 */
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] { typeof(IHasCustomDefaultNameClient) })]
    public class HasCustomDefaultNameClient : IHasCustomDefaultNameClient
    {
        public HasCustomDefaultNameClient(IDataSourceClient client)
        {
            _client = client;
        }

        public Task<string> DefaultName(IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            return _client.Get(dataSource, (IHasCustomDefaultNameProxy proxy, CancellationToken ct) =>
            {
                return proxy.DefaultName(dataSourceSettingsDto, ct);
            }, proxyTimeout, cancellationToken);
        }

        private readonly IDataSourceClient _client;
    }
}
