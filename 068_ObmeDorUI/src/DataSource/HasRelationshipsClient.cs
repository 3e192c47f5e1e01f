/*
 * Reads the relationships between tables from a data source by running ReadRelationshipsBetween on
 * an IHasRelationshipsProxy obtained through IDataSourceClient. The proxy timeout and cancellation
 * token are passed through unchanged.
 */
#nullable enable
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] {typeof(IHasRelationshipsClient)})]
    public class HasRelationshipsClient : IHasRelationshipsClient
    {
        private IDataSourceClient _client;

        public HasRelationshipsClient(IDataSourceClient client)
        {
            _client = client;
        }

        public Task<IReadOnlyList<Pelvazo.DataSourceProcess.Api.Dto.SourceRelationship>> ReadRelationshipsBetween(
            IDataSourceProxyConnectionInfo dataSource,
            IEnumerable<Pelvazo.DataSourceProcess.Api.Dto.TableId> tables,
            DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            // The table sequence reaches the proxy as received, so any deferred conversion the
            // caller built into it runs when the proxy enumerates it.
            return _client.Get<IReadOnlyList<Pelvazo.DataSourceProcess.Api.Dto.SourceRelationship>, IHasRelationshipsProxy>(dataSource,
                (proxy, ct) => proxy.ReadRelationshipsBetween(tables, dataSourceSettingsDto, ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
