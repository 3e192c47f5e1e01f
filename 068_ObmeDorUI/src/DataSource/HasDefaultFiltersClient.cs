/*
 * Reads a table's default filter from a data source through IDataSourceClient. The client is asked
 * for an IHasDefaultFiltersProxy for the given connection info and runs the supplied call on it
 * with the given proxy timeout and cancellation token.
 */
#nullable enable
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] {typeof(IHasDefaultFiltersClient)})]
    public class HasDefaultFiltersClient : IHasDefaultFiltersClient
    {
        private IDataSourceClient _client;

        public HasDefaultFiltersClient(IDataSourceClient client)
        {
            _client = client;
        }

        public Task<ClauseGroup<DefaultClause>> GetDefaultFilter(IDataSourceProxyConnectionInfo dataSource,
            Pelvazo.DataSourceProcess.Api.Dto.TableId tableId,
            DataSourceSettingCollection dataSourceSettingsDto, 
            IReadOnlyList<string> columnNames,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            // The lambda passes on the token ct that the client hands in, not cancellationToken
            // itself, so the proxy call sees whatever token Get supplies.
            return _client.Get<ClauseGroup<DefaultClause>, IHasDefaultFiltersProxy>(dataSource,
                (proxy, ct) =>
                    proxy
                        .GetDefaultFilter(tableId, dataSourceSettingsDto, columnNames,
                            ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
