/*
 * Starts a reconnecting WAMP channel for a data source and returns it wrapped so callers can
 * control and dispose it. OpenChannel builds a ReconnectingChannel from the given channel, retry
 * strategy and logger, adding new restart and session-management strategies and the injected
 * delayer. It then starts the channel with the proxy registration callback and allows 60 seconds.
 * On success the channel is wrapped in DisposableReconnectingChannel, which forwards each member
 * to it. On failure the channel built so far is disposed and the original exception is rethrown.
 */
namespace ObmeDor.UI.DataSource
{
    using Autofac.AttributeExtensions;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Reactive;
    using System.Runtime.ExceptionServices;
    using System.Threading.Tasks;
    using WampSharp.V2;
    using WampSharp.V2.Client;
    using Pelvazo.Threading;
    using Pelvazo.Utilities;
    using Pelvazo.Wamp;

    /// <summary>
    /// Registered as one shared instance under IDataSourceWampChannelStarter; its only state is the
    /// injected delayer, so calls for different channels do not interact.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDataSourceWampChannelStarter) })]
    public class DataSourceWampChannelStarter : IDataSourceWampChannelStarter
    {
        private readonly IDelayer delayer;

        public DataSourceWampChannelStarter(IDelayer delayer) => this.delayer = delayer;

        public async Task<IDisposableReconnectingChannel> OpenChannel(
            IWampChannel channel, 
            IRetryStrategy retryStrategy, 
            Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> registerProxies,
            ILogger logger)
        {
            // Declared outside the try so the catch can dispose it; if the constructor throws it
            // stays null and the catch awaits a completed task instead.
            ReconnectingChannel reconnectingChannel = null;
            try
            {
                reconnectingChannel = new ReconnectingChannel(
                    channel,
                    logger,
                    retryStrategy,
                    channelRestartStrategy: new ChannelRestartStrategy(),
                    realmSessionManagementService: new RealmSessionManagementService(),
                    delayer);

                // The 60-second limit is measured with the injected delayer; if Start has not
                // finished by then the await fails and control goes to the catch like any other
                // start error.
                await reconnectingChannel
                    .Start(registerProxies)
                    .TimeoutAfter(delayer, TimeSpan.FromSeconds(60))
                    .ConfigureAwait(false);

                logger.Debug("Reconnecting channel successfully started");

                var disposableChannel = new DisposableReconnectingChannel(reconnectingChannel);
                return disposableChannel;
            }
            catch (Exception e)
            {
                logger.Warning(e, "An exception occurred while attempting to start the data source wamp channel");

                // Disposed before rethrowing so a channel that got partway through starting, with
                // some registrations made, is shut down rather than left running with no owner.
                await (reconnectingChannel?.DisposeAsync().AsTask() ?? Task.CompletedTask).ConfigureAwait(false);
                // Capture(e).Throw() rethrows the caught exception with its original stack trace,
                // so callers see where the start actually failed.
                ExceptionDispatchInfo.Capture(e).Throw();
            }

            // Never reached, because Throw always throws; it exists only so every path through the
            // method returns a value.
            return null;
        }
    }

    /// <summary>
    /// Thin wrapper that holds no state of its own: every member forwards to the wrapped
    /// ReconnectingChannel, so disposing this disposes that channel.
    /// </summary>
    public class DisposableReconnectingChannel : IDisposableReconnectingChannel
    {
        private readonly ReconnectingChannel channel;

        public DisposableReconnectingChannel(ReconnectingChannel channel) => this.channel = channel;

        public Task Start() => channel.Start();

        public Task Start(Func<IWampRealmProxy, IEnumerable<Task<IAsyncDisposable>>> registrations) => channel.Start(registrations);

        public Task Stop() => channel.Stop();

        public Task Restart() => channel.Restart();

        public IWampRealmProxy RealmProxy => channel.RealmProxy;

        public IObservable<Unit> Disconnections => channel.Disconnections;

        public IObservable<Unit> Connections => channel.Connections;

        public ValueTask DisposeAsync() => channel.DisposeAsync();
    }
}
