/*
 * Declares the proxy call that lists a data source's AX 5 dimensions, given its settings as a DTO
 * and a timeout.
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


namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What DynamicsAx5DimensionsClient offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx5DimensionsClient
    {
        /// <summary>
        /// The result type is the API DTO, named through the DynamicsAx5DimensionDto alias; the
        /// call is asynchronous and takes a cancellation token.
        /// </summary>
        Task<IEnumerable<DynamicsAx5DimensionDto>> GetDimensions(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, System.TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
