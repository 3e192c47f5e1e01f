/*
 * Declares the single call that yields a NAV data source's selected financial dimensions as
 * IDynamicsNavDimension values, awaitable and cancellable. The result is an IEnumerable, so each
 * caller decides whether to copy it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using Pelvazo.DataSource.DynamicsNav.Api.Dto;
using Pelvazo.DataSource.DynamicsNav.Api.Metadata;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    /// <summary>
    /// The financial dimensions the connector applies to a model.
    /// </summary>
    public interface IDynamicsNavAppliedDimensionsProvider
    {
        Task<IEnumerable<IDynamicsNavDimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
