/*
 * Declares the opening of a WAMP channel with a retry strategy, a logger, and a callback that
 * registers proxies on the realm and returns their asynchronous disposables.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Serilog;
using WampSharp.V2;
using WampSharp.V2.Client;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource
{
    public interface IDataSourceWampChannelStarter
    {
        Task<IDisposableReconnectingChannel> OpenChannel(IWampChannel channel, IRetryStrategy retryStrategy, Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> registerProxies, ILogger logger);
    }
}
