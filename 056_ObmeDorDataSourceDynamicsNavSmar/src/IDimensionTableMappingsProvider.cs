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
    /// Which NAV tables hold which dimension codes (read once per data source and cached).
    /// </summary>
    public interface IDimensionTableMappingsProvider
    {
        Task<IReadOnlyList<IDimensionTableMapping>> GetAllMappings(IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
