/*
 * Declares an asynchronous client contract that takes a data source's tables and returns a
 * DataSourceTables result for row deletion.
 */
using System.Threading;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;
using Serilog;
using System;

namespace ObmeDor.UI.DataSource
{
    public interface IDetectSupportedRowDeleteTablesClient
    {
        /// <summary>
        /// Works through a proxy connection with the given settings, bounded by the timeout and
        /// cancellable by the token.
        /// </summary>
        Task<DataSourceTables> GetSupportedRowDeleteTables(IDataSourceProxyConnectionInfo dataSource, DataSourceTables dataSourceTables,
            DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, ILogger logger,
            CancellationToken cancellationToken);
    }
}
