/*
 * Retrieves diagnostics from a data source process by handing the client a call to make on the
 * process's diagnostics proxy. The settings DTO is captured in the lambda. The client receives the
 * connection info, the timeout and the caller's token, and the proxy call uses the token ct that
 * the client passes in.
 */
using Autofac.AttributeExtensions;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Diagnostic = Pelvazo.DataSourceProcess.Api.Dto.Diagnostic;
using Pelvazo.DataSourceProcess.Api.Proxies;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using System.Threading;
using System;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] { typeof(IHasDiagnosticsClient) })]
    public class HasDiagnosticsClient : IHasDiagnosticsClient
    {
        private readonly IDataSourceClient _client;

        public HasDiagnosticsClient(IDataSourceClient client)
        {
            _client = client;
        }

        public Task<IReadOnlyList<Pelvazo.DataSourceProcess.Api.Dto.Diagnostic>> GetDiagnostics(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The explicitly typed lambda parameters give the generic Get its proxy type,
            // IHasDiagnosticsProxy, without naming it as a type argument.
            return _client.Get(
                        dataSource,
                        (IHasDiagnosticsProxy proxy, CancellationToken ct) => proxy.GetDiagnostics(dataSourceSettingsDto, ct),
                        proxyTimeout,
                        cancellationToken);
        }
    }
}
