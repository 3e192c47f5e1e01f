/*
 * Gathers router settings, handler subscriptions and optional strategies through chained calls,
 * then assembles a WAMP-backed bus in CreateBus. Subscriptions and schedulers go straight to an
 * inner ObservableBusBuilder, while connection settings and strategies are kept in fields until
 * CreateBus reads them. CreateBus builds a JSON channel to the router and wraps it in a
 * ReconnectingChannel together with the retry, restart and realm-session strategies. It then joins
 * that channel with the observable bus into a WampBus. RouteThrough must be called before
 * CreateBus, because the address and realm are read there with null-forgiving operators.
 */
using System;
using System.Reactive.Concurrency;
using Newtonsoft.Json;
using Serilog;
using Serilog.Core;
using Pelvazo.Serialization;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
using Pelvazo.Utilities;
using Pelvazo.Wamp;

namespace Pelvazo.ServiceBus.Wamp
{
    public class WampBusBuilder : IServiceBusBuilder
    {
        private readonly ObservableBusBuilder _observableBusBuilder = new ObservableBusBuilder();
        private readonly IChannelFactory _channelFactory = new ChannelFactory();
        private IChannelRestartStrategy? _channelRestartStrategy = null;
        private IRealmSessionManagementService? _realmSessionManagementService = null;

        private ILogger _log = Logger.None;
        /// <summary>
        /// Reconnect strategy used unless ReconnectWith replaces it.
        /// </summary>
        private IRetryStrategy _retry = Configure.GiveUpAfter(Configure.Retry, 0);

        private string? _routerAddress = null;
        private string? _realm = null;
        private string? _authenticationToken = null;
        /// <summary>
        /// Stays null unless BufferUpTo is called, and is handed to WampBus as is.
        /// </summary>
        private int? _bufferMessageCount = null;

        /// <summary>
        /// Only stores the values, and the token may be null; the address is first parsed when
        /// CreateBus builds its Uri.
        /// </summary>
        public WampBusBuilder RouteThrough(string routerAddress, string realm, string? authenticationToken)
        {
            _routerAddress = routerAddress;
            _realm = realm;
            _authenticationToken = authenticationToken;
            return this;
        }

        /// <summary>
        /// Both scheduler settings are forwarded to the inner observable builder rather than stored
        /// here.
        /// </summary>
        public WampBusBuilder HandleOn(IScheduler scheduler) { _observableBusBuilder.HandleOn(scheduler); return this; }
        public WampBusBuilder SendOn(IScheduler scheduler) { _observableBusBuilder.SendOn(scheduler); return this; }

        public WampBusBuilder LogTo(ILogger log) { _log = log; return this; }
        public WampBusBuilder ReconnectWith(IRetryStrategy retry) { _retry = retry; return this; }

        public WampBusBuilder RestartChannelWith(IChannelRestartStrategy restartStrategy)
        {
            _channelRestartStrategy = restartStrategy;
            return this;
        }

        public WampBusBuilder ManageRealmSessionWith(IRealmSessionManagementService realmSessionManagementService)
        {
            _realmSessionManagementService = realmSessionManagementService;
            return this;
        }

        /// <summary>
        /// No range check is made, so zero or negative counts reach WampBus unchanged.
        /// </summary>
        public WampBusBuilder BufferUpTo(int numberOfMessages)
        {
            _bufferMessageCount = numberOfMessages;
            return this;
        }

        public WampBusBuilder Subscribe<T>(IBusEventListener<T> eventListener) where T : class, IBusEvent
        { _observableBusBuilder.Subscribe(eventListener); return this; }

        public WampBusBuilder Subscribe<T>(IBusCommandHandler<T> commandHandler) where T : class, IBusCommand
        { _observableBusBuilder.Subscribe(commandHandler); return this; }

        public WampBusBuilder Subscribe<TRequest, TResponse>(IBusRequestHandler<TRequest, TResponse> requestHandler)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        { _observableBusBuilder.Subscribe(requestHandler); return this; }

        public WampBusBuilder Subscribe<TRequest, TResponse>(IAsyncBusRequestHandler<TRequest, TResponse> requestHandler)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        { _observableBusBuilder.Subscribe(requestHandler); return this; }

        public WampBus CreateBus()
        {
            // Fallback strategies are created at build time, so each CreateBus call without
            // configured ones gets fresh instances.
            var restartStr = _channelRestartStrategy ?? new ChannelRestartStrategy();
            var realmMgmt = _realmSessionManagementService ?? new RealmSessionManagementService();
            // With TypeNameHandling.Auto, Json.NET writes type names when a value's runtime type
            // differs from its declared type, and KnownTypeBinder resolves those names on reading.
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, SerializationBinder = new KnownTypeBinder() };
            // new Uri throws ArgumentNullException if RouteThrough was never called, or
            // UriFormatException for a malformed address.
            var channel = new ReconnectingChannel(
                _channelFactory.CreateJsonChannel(new Uri(_routerAddress!), _realm!, _authenticationToken, JsonSerializer.Create(settings)),
                _log, _retry, restartStr, realmMgmt, new Delayer());

            // The observable bus built from the collected subscriptions is paired with the
            // reconnecting channel and logger.
            return new WampBus(_observableBusBuilder.CreateBus(), channel, _log, _bufferMessageCount);
        }

        /// <summary>
        /// Explicit interface members forward to the public methods and return the same builder, so
        /// chaining through IServiceBusBuilder reaches the same state.
        /// </summary>
        IServiceBusBuilder IServiceBusBuilder.Subscribe<T>(IBusEventListener<T> eventListener) => Subscribe(eventListener);
        IServiceBusBuilder IServiceBusBuilder.Subscribe<T>(IBusCommandHandler<T> commandHandler) => Subscribe(commandHandler);
        IServiceBusBuilder IServiceBusBuilder.Subscribe<TRequest, TResponse>(IBusRequestHandler<TRequest, TResponse> requestHandler) => Subscribe(requestHandler);
        IServiceBusBuilder IServiceBusBuilder.Subscribe<TRequest, TResponse>(IAsyncBusRequestHandler<TRequest, TResponse> requestHandler) => Subscribe(requestHandler);
        IServiceBus IServiceBusBuilder.CreateBus() => CreateBus();
    }
}
