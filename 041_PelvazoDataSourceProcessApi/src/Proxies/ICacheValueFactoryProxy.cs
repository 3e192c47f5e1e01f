/*
 * WAMP RPC contract that returns the string value of the value factory identified by a Guid.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2.Rpc;

namespace Pelvazo.DataSourceProcess.Api.Proxies;

public interface ICacheValueFactoryProxy
{
    [WampProcedure("ICacheValueFactoryProxyGetValue")]
    Task<string> GetValue(Guid valueFactoryId, CancellationToken cancellationToken);
}
