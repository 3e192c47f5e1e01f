/*
 * Declares the fetch of an AX7 data source's dimensions as API records. It takes the proxy
 * connection info, the settings already in serialized form, a timeout for the proxy call and a
 * cancellation token. The result is an IEnumerable, so a caller that walks it more than once
 * should copy it first.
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


namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What DynamicsAx7DimensionsClient offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx7DimensionsClient
    {
        Task<IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx7Dimension>> GetDimensions( IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
