/*
 * Declares the proxy call that lists a data source's AX 6 dimensions, given its settings as a DTO
 * and a timeout.
 */
using Autofac.AttributeExtensions;

using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;


namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What DynamicsAx6DimensionsClient offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx6DimensionsClient
    {
        /// <summary>
        /// The NotNull attributes annotate the two reference arguments for static analysis only;
        /// they add no run-time check.
        /// </summary>
        Task<IEnumerable<Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Dimension>> GetDimensions( [NotNull] IDataSourceProxyConnectionInfo dataSource, [NotNull] DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
