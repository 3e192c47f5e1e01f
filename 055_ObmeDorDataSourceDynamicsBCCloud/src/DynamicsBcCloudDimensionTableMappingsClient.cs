using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using ObmeDor.ModelUpdating;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsBCCloud.Api.Capabilities;
using Pelvazo.DataSource.DynamicsBCCloud.Api.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsBcCloud.Smart
{
    /// <summary>
    /// Dynamics 365 BC dimension table mappings client
    /// </summary>
    [InstancePerLifetimeScope(As = new Type[] { typeof(IDynamicsBcCloudDimensionTableMappingsClient) })]
    public class DynamicsBcCloudDimensionTableMappingsClient : IDynamicsBcCloudDimensionTableMappingsClient
    {
        // Set once by the constructor and never reassigned here, so every call on this instance
        // goes through the same client for its whole lifetime scope.
        private IDataSourceClient dataSourceClient;
        public DynamicsBcCloudDimensionTableMappingsClient(IDataSourceClient client)
        {
            this.dataSourceClient = client;
        }

        /// <summary>
        /// Get a mapping structure between BC Dimension and SQL Dimension Table
        /// </summary>
        /// <param name="dataSource">dataSource</param>
        /// <param name="dataSourceSettingsDto">datasource settings dto</param>
        /// <param name="proxyTimeout">proxy timeout</param>
        /// <param name="cancellationToken"> cancellation Token</param>
        /// <returns>Collection of Mappings</returns>
        public Task<IEnumerable<DynamicsBcCloudTableMapping>> GetAllMappings(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The proxy type picks the remote endpoint. The lambda receives the proxy and the
            // token handed over by the data source client, so the settings captured here travel
            // with each call. Timeout and cancellation are passed through unchanged, and the task
            // is returned without awaiting.
            return this.dataSourceClient.Get
                <IEnumerable<DynamicsBcCloudTableMapping>, IDynamicsBcCloudDimensionTableMappingsProxy>(dataSource, (p, ct) => p.GetAllMappings(dataSourceSettingsDto, ct), proxyTimeout, cancellationToken);
        }
    }
}
