/*
 * Wraps a channel to a data source process and checks before each use that it is still usable.
 * EnsureValid rejects a disposed or invalidated connection, reopens the channel if its realm
 * monitor reports it disconnected, and then pings the process. Invalidate records the first reason
 * given, and after that every EnsureValid call throws. Disposal runs once, disposes the channel
 * and process, and logs any failure instead of throwing it.
 */
using System;
using System.Diagnostics;
using Serilog;
using Pelvazo.Threading;
using Pelvazo.Utilities;
using ObmeDor.UI.DataSource.Proxy;

namespace ObmeDor.UI.DataSource;

class WampConnection : IWampConnection
{
    private static readonly TimeSpan PingTimeout = TimeSpan.FromSeconds(15);
    private readonly Guid dataSourceProcessId;
    private readonly IDelayer delayer;
    private readonly ILogger logger;
    private string? _invalidatedReason;
    /// <summary>
    /// Set from 0 to 1 once disposal begins, and read by EnsureValid to refuse use afterwards.
    /// </summary>
    private int _enteredDispose = 0;
    private readonly ChannelAndProcess channelAndProcess;

    public WampConnection(
        Guid dataSourceProcessId,
        ChannelAndProcess channelAndProcess,
        IDelayer delayer,
        ILogger logger)
    {
        this.dataSourceProcessId = dataSourceProcessId;
        this.channelAndProcess = channelAndProcess;
        this.delayer = delayer;
        this.logger = logger;
    }

    public Guid DataSourceProcessId => dataSourceProcessId;

    public WampSharp.V2.IWampChannel Channel => channelAndProcess.Channel;

    public async ValueTask EnsureValid(CancellationToken cancellationToken)
    {
        if (_enteredDispose > 0)
        {
            throw new ObjectDisposedException("WampConnection");
        }

        if (_invalidatedReason != null)
        {
            throw new WampConnectionInvalidatedException(_invalidatedReason);
        }

        // Cancellation is checked only when a reopen is needed. The open itself gets no token, so
        // once started it ends only by completing, failing or hitting the 30-second timeout.
        if (!channelAndProcess.Channel.RealmProxy.Monitor.IsConnected)
        {
            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                await channelAndProcess.Channel.Open()
                    .TimeoutAfter(
                        delayer,
                        TimeSpan.FromSeconds(30),
                        System.Threading.CancellationToken.None)
                    .ConfigureAwait(false);
            }
            catch (TaskTimedOutException timeout)
            {
                logger.Debug(timeout, "Open channel timed out");
                throw;
            }
            catch (Exception ex)
            {
                logger.Debug(ex, "Error opening channel");
                throw;
            }
        }

        await PingChannel(channelAndProcess.Channel.RealmProxy, cancellationToken).ConfigureAwait(false);
    }

    public void Invalidate(string reason)
    {
        // Only the first reason is kept, because the swap happens only while the field is still
        // null.
        Interlocked.CompareExchange(ref _invalidatedReason, reason, null);
    }

    private async Task PingChannel(WampSharp.V2.Client.IWampRealmProxy channelRealmProxy, CancellationToken cancellationToken)
    {
        var ping = channelRealmProxy.Services.GetCalleeProxy<Pelvazo.DataSourceProcess.Api.Proxies.IPingProxy>();

        // The ping argument is the number of seconds since the Unix epoch, rounded by
        // Convert.ToInt64; for example, 10.6 seconds is sent as 11.
        var unixEpoch = new DateTime(1970, 1, 1);
        var now = DateTime.UtcNow;
        var timeSpan = now - unixEpoch;

        try
        {
            var stopWatch = Stopwatch.StartNew();

            // The ping call itself gets no token, so the caller's token and the 15-second limit
            // apply only through TimeoutAfter.
            var delay = await ping.Ping(Convert.ToInt64(timeSpan.TotalSeconds),
                    System.Threading.CancellationToken.None)
                .TimeoutAfter(delayer, PingTimeout, cancellationToken)
                .ConfigureAwait(false);

            await Task.Yield();

            // Logs both the delay the process returns and the round trip measured locally.
            logger.Debug("Ping returned after {Delay}ms {RealtimeDelay}ms", delay,
                stopWatch.Elapsed.TotalMilliseconds);
        }
        catch (TaskTimedOutException timeoutException)
        {
            logger.Information(timeoutException, "Ping timed out");

            throw;
        }
        catch (Exception ex)
        {
            logger.Information(ex, "Ping call failed");
            throw;
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Only the first caller gets past this point; concurrent or repeated calls return at once.
        if (Interlocked.CompareExchange(ref _enteredDispose, 1, 0) != 0)
        {
            return;
        }

        try
        {
            await channelAndProcess.DisposeAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            logger.Warning(ex,
                "An exception occurred while attempting to dispose the wamp connection");
        }
    }
}
