/*
 * Asks a data source over its proxy connection which of the given tables track deletes; of the
 * IHas clients here, it is the only one that also takes a Serilog logger.
 */
using Serilog;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasRowDeleteSupportClient
{
    Task<DataSourceTrackingDeleteTables> GetDeleteTrackingTables(
        IDataSourceProxyConnectionInfo dataSource, 
        DataSourceTables dataSourceTables, 
        DataSourceSettingCollection dataSourceSettingsDto, 
        TimeSpan proxyTimeout, 
        ILogger logger, 
        CancellationToken cancellationToken);
}
