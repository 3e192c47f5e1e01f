/*
 * Tests a data source connection through a proxy, given a settings collection, a proxy timeout and
 * a cancellation token. Aliases fix which namespace DataSourceSettingCollection and
 * TestConnectionResult come from, since both DTO namespaces are also opened.
 */
using System;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;
using TestConnectionResult = Pelvazo.DataSourceProcess.Api.Dto.TestConnectionResult;

namespace ObmeDor.UI.Controllers.Helper {
    public interface IDataSourceConnectionClient {
        /// <summary>
        /// Results come back as a read-only list of pairs, each keying one test result by a string.
        /// </summary>
        Task<IReadOnlyList<KeyValuePair<string, TestConnectionResult>>> TestConnection(
            IDataSourceProxyConnectionInfo dataSource, 
            DataSourceSettingCollection dataSourceSettingsDto,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken);
    }
}
