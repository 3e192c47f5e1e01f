/*
 * Fetches the NAV dimension table mappings for a data source by calling the mappings proxy through
 * the generic data source client.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsNav.Api.Dto;
using Pelvazo.DataSource.DynamicsNav.Api.ReportingDimensions.FinancialDimensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    [InstancePerLifetimeScope(As = new[] {typeof (IDynamicsNavDimensionTableMappingsClient)})]
    public class DynamicsNavDimensionTableMappingsClient : IDynamicsNavDimensionTableMappingsClient
    {
        private readonly IDataSourceClient _dataSourceClient;

        public DynamicsNavDimensionTableMappingsClient(IDataSourceClient client)
        {
            _dataSourceClient = client;
        }
        
        public Task<IEnumerable<DynamicsNavTableMapping>> GetAllMappings(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The lambda captures only the settings DTO; the client supplies the proxy instance
            // and the token passed to it. proxyTimeout and cancellationToken are handed to the
            // client unchanged, and the caching provider passes 60 minutes.
            return _dataSourceClient.Get<IEnumerable<DynamicsNavTableMapping>, IDynamicsNavDimensionTableMappingsProxy>(dataSource,
                (p, ct) => p.GetAllMappings(dataSourceSettingsDto, ct),
                proxyTimeout, cancellationToken);
        }
    }
}
