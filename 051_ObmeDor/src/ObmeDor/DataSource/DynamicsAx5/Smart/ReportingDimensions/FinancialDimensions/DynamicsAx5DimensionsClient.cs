/*
 * Fetches the DynamicsAx5 dimension DTOs for a data source through the generic data-source client.
 * The client calls GetDimensions on the IDynamicsAx5DimensionsProxy, passing the supplied
 * settings, within the given proxy timeout.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DynamicsAx5DimensionDto = Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx5Dimension;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions;

[InstancePerLifetimeScope(As = new[] {typeof(IDynamicsAx5DimensionsClient)})]
public class DynamicsAx5DimensionsClient(IDataSourceClient client) : IDynamicsAx5DimensionsClient
{
    private readonly IDataSourceClient _client = client;

    public Task<IEnumerable<DynamicsAx5DimensionDto>> GetDimensions(IDataSourceProxyConnectionInfo dataSource,
        DataSourceSettingCollection dataSourceSettingsDto, System.TimeSpan proxyTimeout, CancellationToken cancellationToken)
    {
        // The lambda captures the settings and forwards the token ct, which the client supplies,
        // to the proxy. The outer cancellation token goes to the client itself.
        return _client.Get<IEnumerable<DynamicsAx5DimensionDto>, IDynamicsAx5DimensionsProxy>(
            dataSource,
            (p, ct) => p.GetDimensions(dataSourceSettingsDto, ct),
            proxyTimeout,
            cancellationToken);
    }
}
