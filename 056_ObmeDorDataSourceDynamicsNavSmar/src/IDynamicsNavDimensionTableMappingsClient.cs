/*
 * Declares the fetch of every NAV dimension table mapping as API DynamicsNavTableMapping records.
 * It takes the proxy connection info, settings in serialized form, a proxy timeout and a token.
 * Copying or caching the result is left to callers.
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
    /// Reads the source's dimension table mappings through the data-source process.
    /// </summary>
    public interface IDynamicsNavDimensionTableMappingsClient
    {
        Task<IEnumerable<DynamicsNavTableMapping>> GetAllMappings(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
