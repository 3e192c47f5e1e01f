/*
 * Fetches one table collection DTO from a data source proxy through IDataSourceClient and does no
 * conversion of its own. It is registered as the IDynamicsAxTableCollectionsClient that
 * CachingDynamicsAxTableCollections depends on.
 */
using Autofac.AttributeExtensions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAxTableCollectionsClient) })]
    public class DynamicsAxTableCollectionsClient : IDynamicsAxTableCollectionsClient
    {
        private readonly IDataSourceClient dataSourceClient;

        public DynamicsAxTableCollectionsClient(IDataSourceClient client)
        {
            this.dataSourceClient = client;
        }

        public Task<Pelvazo.DataSource.DynamicsAx.Api.Dto.TableCollection> GetTableCollection(
            IDataSourceProxyConnectionInfo dataSource,
            TableId tableId,
            DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            // The lambda runs against the proxy typed as IDynamicsAxTableCollectionsProxy and uses
            // the token ct that Get hands to it. The proxy timeout and the outer cancellationToken
            // are given to Get itself.
            return this.dataSourceClient.Get<Pelvazo.DataSource.DynamicsAx.Api.Dto.TableCollection, IDynamicsAxTableCollectionsProxy>(
                dataSource,
                (p, ct) => p.GetTableCollection(
                    tableId,
                    dataSourceSettingsDto,
                    ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
