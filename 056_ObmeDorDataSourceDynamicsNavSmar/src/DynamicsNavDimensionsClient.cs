/*
 * Fetches the raw NAV dimensions for a data source by calling the dimensions proxy through the
 * generic data source client. CachingDynamicsNavDimensions calls it and converts the result.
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
    [InstancePerLifetimeScope(As = new[] {typeof (IDynamicsNavDimensionsClient)})]
    public class DynamicsNavDimensionsClient : IDynamicsNavDimensionsClient
    {
        private readonly IDataSourceClient _dataSourceClient;

        public DynamicsNavDimensionsClient(IDataSourceClient client)
        {
            _dataSourceClient = client;
        }
        
        public Task<IEnumerable<DynamicsNavDimension>> GetDimensions(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // Only the settings DTO is captured by the lambda. The proxy and the token it receives
            // come from the client, which also gets the caller's timeout and token unchanged.
            return _dataSourceClient.Get<IEnumerable<DynamicsNavDimension>, IDynamicsNavDimensionsProxy>(dataSource,
                (p, ct) => p.GetDimensions(dataSourceSettingsDto, ct),
                proxyTimeout, cancellationToken);
        }
    }
}
