/*
 * Declares an asynchronous, cancellable request for a default name string through a data source
 * proxy, using the settings and bounded by a proxy timeout.
 */
using System.Threading;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasCustomDefaultNameClient
{
    Task<string> DefaultName(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, System.TimeSpan proxyTimeout, CancellationToken cancellationToken);
}
