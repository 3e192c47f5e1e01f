/*
 * Fetches a data source's organisation hierarchies. It hands the generic data-source client a
 * lambda that calls GetOrgHierarchies on IDynamicsAxOrgHierarchiesProxy with the serialized
 * settings. The class is registered once per lifetime scope as IDynamicsAxOrgHierarchiesClient and
 * holds no state but that client.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    /// <summary>
    /// Asks the data source process for its organisation hierarchies, through the AX org hierarchies
    /// proxy, as the AX financial-dimension clients ask for their dimensions.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAxOrgHierarchiesClient) })]
    public class DynamicsAxOrgHierarchiesClient : IDynamicsAxOrgHierarchiesClient
    {
        private readonly IDataSourceClient _client;

        public DynamicsAxOrgHierarchiesClient(IDataSourceClient client)
        {
            _client = client;
        }

        public Task<IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxOrgHierarchy>> GetOrgHierarchies(IDataSourceProxyConnectionInfo dataSource,
            DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The proxy call uses the token ct that the client passes into the lambda rather than
            // capturing cancellationToken; the caller's token and timeout go to Get alongside it.
            return _client.Get<IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxOrgHierarchy>, IDynamicsAxOrgHierarchiesProxy>(
                dataSource,
                (p, ct) => p.GetOrgHierarchies(dataSourceSettingsDto, ct),
                proxyTimeout,
                cancellationToken);
        }
    }
}
