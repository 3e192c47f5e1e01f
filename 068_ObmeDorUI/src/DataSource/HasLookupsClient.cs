/*
 * Gets a virtual table's source lookups for the given columns from a data source process by
 * handing a call on IHasLookupsProxy to the shared IDataSourceClient, together with the timeout
 * and token; one instance serves each lifetime scope.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using SourceLookup = Pelvazo.DataSourceProcess.Api.Dto.SourceLookup;
using TableId = Pelvazo.DataSourceProcess.Api.Dto.TableId;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Adapts the generic data source client to the lookups proxy, as HasRelationshipsClient does for
    /// relationships.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] {typeof(IHasLookupsClient)})]
    public class HasLookupsClient : IHasLookupsClient
    {
        private readonly IDataSourceClient _client;

        public HasLookupsClient(IDataSourceClient client)
        {
            _client = client;
        }

        public Task<IReadOnlyList<SourceLookup>> GetLookups(
            IDataSourceProxyConnectionInfo dataSource,
            TableId virtualTable,
            IReadOnlyList<string> columnNames,
            DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            // The lambda captures the table, column names and settings, and it passes on to the
            // proxy the token the client supplies as ct rather than cancellationToken itself.
            return _client.Get<IReadOnlyList<SourceLookup>, IHasLookupsProxy>(dataSource,
                (proxy, ct) => proxy.GetLookups(virtualTable, columnNames, dataSourceSettingsDto, ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
