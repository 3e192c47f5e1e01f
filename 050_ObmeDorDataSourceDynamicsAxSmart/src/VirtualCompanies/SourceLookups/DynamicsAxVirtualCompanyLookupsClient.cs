/*
 * Reaches the virtual-company lookups capability of a data source proxy through the shared
 * IDataSourceClient. It adds no conversion of its own: callers pass DTOs in and get the proxy's
 * DTO lookups back in the returned task.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.SourceLookups
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAxVirtualCompanyLookupsClient) })]
    public class DynamicsAxVirtualCompanyLookupsClient : IDynamicsAxVirtualCompanyLookupsClient
    {
        private readonly IDataSourceClient dataSourceClient;

        public DynamicsAxVirtualCompanyLookupsClient(IDataSourceClient client)
        {
            this.dataSourceClient = client;
        }

        public Task<IEnumerable<VirtualCompanyLookup>> GetVirtualCompanyLookups(
            IDataSourceProxyConnectionInfo dataSource,
            TableId tableId,
            DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        {
            // The lambda runs against the proxy typed as IDynamicsAxVirtualCompanyLookupsProxy and
            // uses the token ct that Get hands to it. The timeout and the outer cancellationToken
            // are given to Get itself.
            return this.dataSourceClient.Get<IEnumerable<VirtualCompanyLookup>, IDynamicsAxVirtualCompanyLookupsProxy>(
                dataSource,
                (p, ct) => p.GetVirtualCompanyLookups(
                    tableId,
                    dataSourceSettingsDto,
                    ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
