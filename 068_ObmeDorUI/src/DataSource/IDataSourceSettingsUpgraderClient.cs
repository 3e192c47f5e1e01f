/*
 * Declares an asynchronous conversion of data source settings through a proxy connection. It takes
 * the settings from one version and a target version string, bounded by a proxy timeout and a
 * CancellationToken.
 */
using System.Threading;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceSettingsUpgraderClient
{
    Task<DataSourceSettingCollection> UpgradeSettings(IDataSourceProxyConnectionInfo dataSource,
        DataSourceSettingCollection fromVersionSettingsDto,
        string toVersion,
        System.TimeSpan proxyTimeout,
        CancellationToken cancellationToken);
}
