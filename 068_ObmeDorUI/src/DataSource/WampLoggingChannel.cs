/*
 * Keeps a logging channel open on the WAMP router. Start subscribes to router started-or-changed
 * events, and each event runs OnRouterStarted. That method disposes any earlier channel, opens a
 * new in-memory channel to the "logging" realm, and registers a logger callee and a log-level
 * switch callee on it. A one-slot semaphore makes these reopen passes run one after another over
 * the shared _channel field. Dispose ends the subscription first and then disposes the current
 * channel.
 */
using Autofac.AttributeExtensions;
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using WampSharp.V2;
using GarmeFen.Core;
using GarmeFen.Core.Logging;
using ObmeDor.UI.DataSource.Proxy;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Pelvazo.Wamp;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Registered as a single instance and exposed only as IStartable.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IStartable) })]
    public class WampLoggingChannel : IStartable, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IWampRouterStartedOrChangedObservable _routerStartedObservable;
        private readonly IInMemoryChannelFactory _inMemoryChannelFactory;
        private readonly IRetryingDisposableChannelFactory _disposableChannelFactory;
        private readonly LoggingCalleeToken _loggingCalleeToken;
        private readonly ILogEventConverter _logEventConverter;
        private readonly ILoggerControl _loggerControl;
        // Replaced on each successful router event. It stays null until the first channel opens.
        private IDisposableChannel _channel;
        private IDisposable _subscription;
        // Initial and maximum count of one, so only one OnRouterStarted pass touches _channel at a
        // time.
        private readonly SemaphoreSlim _routerChangeGate = new SemaphoreSlim(1, 1);

        public WampLoggingChannel(ILogger logger,
                                  IWampRouterStartedOrChangedObservable observable,
                                  IInMemoryChannelFactory inMemoryChannelFactory,
                                  IRetryingDisposableChannelFactory disposableChannelFactory,
                                  LoggingCalleeToken loggingCalleeToken,
                                  ILogEventConverter logEventConverter,
                                  ILoggerControl loggerControl)
        {
            _logger = logger;
            _routerStartedObservable = observable;
            _inMemoryChannelFactory = inMemoryChannelFactory;
            _disposableChannelFactory = disposableChannelFactory;
            _loggingCalleeToken = loggingCalleeToken;
            _logEventConverter = logEventConverter;
            _loggerControl = loggerControl;
        }

        private async Task OnRouterStarted()
        {
            await _routerChangeGate.WaitAsync().ConfigureAwait(false);
            try
            {
                // The earlier channel is disposed before a new one opens. On the first event
                // _channel is null, and a completed task is awaited instead.
                await (_channel?.DisposeAsync().AsTask() ?? Task.CompletedTask)
                     .ConfigureAwait(false);

                _logger.Debug("Opening logging channel to {RealmId} using InMemory route", "logging");

                // The factory receives a delegate so it can create the in-memory channel again on
                // each attempt. It gets a thirty-second timeout and no cancellation. The callee
                // token's string form is passed with the realm name.
                IDisposableChannel disposableChannel =
                    await _disposableChannelFactory.OpenChannel(() => 
                                                 _inMemoryChannelFactory.CreateChannel("logging",
                                                                                       _loggingCalleeToken.Value.ToString()),
                                                 TimeSpan.FromSeconds(30),
                                                 CancellationToken.None)
                           .ConfigureAwait(false);

                _channel = disposableChannel;

                // Registration happens only after _channel is assigned, so both callees live on
                // the channel that the next event or Dispose will dispose.
                await _channel.RealmProxy.Services
                              .RegisterCallee(new LoggerProxy(_logger,
                                                              _logEventConverter))
                              .ConfigureAwait(false);

                await _channel.RealmProxy.Services
                              .RegisterCallee(new LogLevelSwitchProxy(_loggerControl))
                              .ConfigureAwait(false);

                _logger.Debug("Logging channel opened");
            }
            catch(Exception ex)
            {
                _logger.Warning(ex, "An error occurred while opening logging channel");
            }
            finally
            {
                // Releasing in finally frees the gate even on failure; otherwise every later
                // router event would wait forever.
                _routerChangeGate.Release();
            }
        }

        public void Start()
        {
            // Each router event starts OnRouterStarted on the thread pool without awaiting it;
            // overlapping events are run one at a time inside OnRouterStarted.
            _subscription = 
                _routerStartedObservable.Subscribe(_ => Task.Run(OnRouterStarted));
        }

        // The subscription is disposed first so no new reopen pass starts. The channel's disposal
        // then runs synchronously, blocking until it finishes.
        public void Dispose()
        {
            _subscription?.Dispose();
            if(_channel == null)
            {
                return;
            }

            _channel.DisposeAsync().AsTask().ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }
}
