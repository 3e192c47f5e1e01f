/*
 * Declares the AX7 dimension source on top of the generic dimensions and refresher interfaces. It
 * adds an awaitable, cancellable read of a configured data source's dimensions, returned as a
 * read-only list. It also adds RefreshFinancialDimensions, which is synchronous, takes no token
 * and returns nothing.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.Threading.Tasks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;


namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What CachingDynamicsAx7Dimensions offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx7Dimensions : IDynamicsAxDimensions<DynamicsAx7Dimension>, IDynamicsAxDimensionsRefresher
    {
        Task<IReadOnlyList<DynamicsAx7Dimension>> GetDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
        void RefreshFinancialDimensions(IConfiguredDataSource dataSource);
    }
}
