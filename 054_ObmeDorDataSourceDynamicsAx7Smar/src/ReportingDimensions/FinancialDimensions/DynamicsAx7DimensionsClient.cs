/*
 * Fetches the DynamicsAx7 dimension definitions for a data source through the generic data source
 * client, which calls GetDimensions on the IDynamicsAx7DimensionsProxy with the serialized
 * settings. The timeout and cancellation token pass through unchanged, and the result comes back
 * as raw API DTOs for callers to convert.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;

[InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAx7DimensionsClient) })]
public class DynamicsAx7DimensionsClient : IDynamicsAx7DimensionsClient
{
    private readonly IDataSourceClient _client;

    public DynamicsAx7DimensionsClient(IDataSourceClient client)
    {
        _client = client;
    }

    public Task<IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx7Dimension>> GetDimensions(
        IDataSourceProxyConnectionInfo dataSource,
        DataSourceSettingCollection dataSourceSettingsDto,
        TimeSpan proxyTimeout,
        CancellationToken cancellationToken)
    {
        return _client.Get<IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx7Dimension>, IDynamicsAx7DimensionsProxy>(
            dataSource,
            (p, ct) => p.GetDimensions(dataSourceSettingsDto, ct),
            proxyTimeout,
            cancellationToken);
    }
}
