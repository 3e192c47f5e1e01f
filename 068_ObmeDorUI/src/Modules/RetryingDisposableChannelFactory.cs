/*
 * Opens a disposable WAMP channel through a DisposableChannelFactory, and when the
 * RetryOnOpenWampChannel switch is on, retries opening only while it fails with an HTTP 502 Bad
 * Gateway. The delayer and logger are shared by the inner factory and the retry policy.
 */
using System;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using WampSharp.V2;
using GarmeFen.Core;
using Pelvazo.Logging;
using Pelvazo.Utilities;
using Pelvazo.Wamp;

namespace ObmeDor.UI.Modules;

[SingleInstance(As = new[] { typeof(IRetryingDisposableChannelFactory) })]
public class RetryingDisposableChannelFactory : IRetryingDisposableChannelFactory
{
    private readonly IDelayer _delayer;
    private readonly ILogger _logger;

    public RetryingDisposableChannelFactory(IDelayer delayer, ILogger logger)
    {
        _delayer = delayer;
        _logger = logger;
    }
    
    public async Task<IDisposableChannel> OpenChannel(Func<IWampChannel> channelFactory, TimeSpan timeout, CancellationToken cancellationToken)
    {
        DisposableChannelFactory disposableChannelFactory = new DisposableChannelFactory(_delayer, _logger);
        
        if (CoreSwitch.RetryOnOpenWampChannel.Enabled)
        {
            // Only a 502 nested as ChannelConnectionException, then WebSocketException, then
            // WebException carrying an HttpWebResponse is retried; any other failure surfaces at
            // once. The policy gives up and rethrows the last exception after 5, with delays
            // starting at 1 s and doubling (1 s, 2 s, 4 s...).
            return await Configure.Retry
                .When(e => e is ChannelConnectionException bce
                           && bce.InnerException is WebSocketException wse
                           && wse.InnerException is WebException we
                           && we.Response is HttpWebResponse response
                           && response.StatusCode == HttpStatusCode.BadGateway)
                .GiveUpAndThrowLastAfter(5)
                .DelayExponentially(TimeSpan.FromSeconds(1), 2, _delayer)
                .LogTo(_logger)
                .CancelOn(cancellationToken)
                .Run(ct => disposableChannelFactory.OpenChannel(channelFactory.Invoke(), timeout, ct)).ConfigureAwait(false);
        }

        return await disposableChannelFactory.OpenChannel(channelFactory.Invoke(), timeout, cancellationToken).ConfigureAwait(false);
    }
}
