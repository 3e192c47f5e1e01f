using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.DynamicsBCCloud.Api.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsBcCloud.Smart
{
    /// <summary>
    /// Asks the data source's proxy for the mappings between dimensions and dimension tables.
    /// </summary>
    public interface IDynamicsBcCloudDimensionTableMappingsClient
    {
        Task<IEnumerable<DynamicsBcCloudTableMapping>> GetAllMappings(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
