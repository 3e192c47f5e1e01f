/*
 * Declares the client call that detects database connection info through a data source proxy. It
 * takes the proxy connection info, the settings as transfer objects, a proxy timeout and a
 * cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart
{
    public interface ISourceConnectionInfoDetectorClient
    {
        Task<DatabaseConnectionInfo> DetectSourceConnectionInfo(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
    }
}
