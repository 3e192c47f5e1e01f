/*
 * WAMP RPC contract that tests a connection from data source settings. The result is a read-only
 * list of key and TestConnectionResult pairs, so one call can return several results.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace Pelvazo.DataSourceProcess.Api.Proxies
{
    public interface IDataSourceProxy
    {
        [WampProcedure("IDataSourceProxyTestConnection")]
        Task<IReadOnlyList<KeyValuePair<string, TestConnectionResult>>>
            TestConnection(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
