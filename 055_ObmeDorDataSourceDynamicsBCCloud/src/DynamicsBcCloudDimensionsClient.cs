/*
 * Fetches the dimensions of one data source through the generic data source client. That client
 * calls GetDimensions on an IDynamicsBcCloudDimensionsProxy with the given settings, proxy timeout
 * and cancellation token.
 */
namespace ObmeDor.DataSource.DynamicsBcCloud.Smart
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.Source;
    using ObmeDor.ModelUpdating;
    using Pelvazo.DataSource.Api.Common.Dto;
    using Pelvazo.DataSource.DynamicsBCCloud.Api.Capabilities;
    using Pelvazo.DataSource.DynamicsBCCloud.Api.Dto;
    using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsBcCloudDimensionsClient) })]
    public class DynamicsBcCloudDimensionsClient : IDynamicsBcCloudDimensionsClient
    {
        private IDataSourceClient client;

        public DynamicsBcCloudDimensionsClient(IDataSourceClient client)
        {
            this.client = client;
        }

        public Task<IEnumerable<DynamicsBcCloudDimension>> GetDimensions(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken)
        {
            // The lambda captures the settings DTO, while client.Get supplies the proxy p and the
            // token ct. The resulting task is returned without being awaited.
            return client.Get<IEnumerable<DynamicsBcCloudDimension>, IDynamicsBcCloudDimensionsProxy>(dataSource, (p, ct) =>
            {
                return p.GetDimensions(dataSourceSettingsDto, ct);
            }, proxyTimeout, cancellationToken);
        }
    }
}
