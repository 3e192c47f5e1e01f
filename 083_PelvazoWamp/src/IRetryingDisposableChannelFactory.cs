using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using WampSharp.V2;
using Pelvazo.Utilities;

namespace Pelvazo.Wamp;

/// <summary>
/// Opens a channel made fresh for each attempt, trying again after a failed open until the time limit has
/// passed (a channel that failed to open is closed and can't be opened again).
/// </summary>
public interface IRetryingDisposableChannelFactory
{
    Task<IDisposableChannel> OpenChannel(Func<IWampChannel> createChannel, TimeSpan timeout, CancellationToken cancellationToken);
}

public class RetryingDisposableChannelFactory : IRetryingDisposableChannelFactory
{
    private static readonly TimeSpan RetryDelay = TimeSpan.FromMilliseconds(250);

    private readonly IDisposableChannelFactory _channelFactory;
    private readonly IDelayer _delayer;

    public RetryingDisposableChannelFactory(IDisposableChannelFactory channelFactory, IDelayer delayer)
    {
        _channelFactory = channelFactory;
        _delayer = delayer;
    }

    public async Task<IDisposableChannel> OpenChannel(Func<IWampChannel> createChannel, TimeSpan timeout, CancellationToken cancellationToken)
    {
        var elapsed = Stopwatch.StartNew();
        while (true)
        {
            var remaining = timeout - elapsed.Elapsed;
            if (remaining <= TimeSpan.Zero)
                throw new ChannelConnectionTimeoutException();
            try
            {
                return await _channelFactory.OpenChannel(createChannel(), remaining, cancellationToken).ConfigureAwait(false);
            }
            catch (ChannelConnectionException) when (elapsed.Elapsed + RetryDelay < timeout)
            {
                await _delayer.Delay(RetryDelay, cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
