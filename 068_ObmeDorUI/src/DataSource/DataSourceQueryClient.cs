/*
 * Asks a remote data source for the columns a query would return by handing the shared data source
 * client a call on the query proxy, together with the timeout, logger and cancellation token.
 */
#nullable disable
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDataSourceQueryClient), })]
    public class DataSourceQueryClient : IDataSourceQueryClient
    {
        // Every call in this class goes through this client, and the class keeps no other state.
        private IDataSourceClient _client;

        public DataSourceQueryClient(IDataSourceClient client)
        {
            _client = client;
        }

        public Task<IReadOnlyList<SourceColumn>> QueryColumns(IDataSourceProxyConnectionInfo dataSource,
            string query,
            DataSourceSettingCollection dataSourceSettingsDto,
            IReadOnlyList<QueryArgument> arguments,
            TimeSpan proxyTimeout,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // The client supplies the proxy, a cancellation token id and a token to the lambda,
            // which passes the query, settings and arguments to the proxy unchanged.
            return _client.Get<IReadOnlyList<SourceColumn>, IDataSourceQueryProxy>(dataSource,
                (p, ctId, ct) => p.QueryColumns(query, dataSourceSettingsDto, arguments, ctId, ct),
                proxyTimeout,
                logger,
                cancellationToken);
        }
    }
}
