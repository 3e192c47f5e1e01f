/*
 * Bridges a local ObservableBus to a WAMP router. Messages leaving the local bus are published to
 * the "message-record" topic over a ReconnectingChannel, and records arriving on that topic are
 * pushed back into the local bus through MessageSubscriber. The constructor builds the
 * connection-state stream and the outgoing pipeline, then starts the channel. Broadcast,
 * SendCommand and the request methods only delegate to the local bus, so WAMP traffic always goes
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Serilog;
using Pelvazo.Reactive;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
using Pelvazo.Utilities;
using Pelvazo.Wamp;

namespace Pelvazo.ServiceBus.Wamp
{
    public class WampBus : IServiceBus
    {
        private const string MessageRecordTopic = "message-record";
        private readonly ObservableBus _observableBus;
        private readonly ILogger _log;
        private readonly IDisposable _outgoing;
        private readonly ReconnectingChannel _channel;

        public IObservable<Boolean> IsConnected { get; }

        public WampBus(ObservableBus observableBus, ReconnectingChannel channel, ILogger log, int? bufferMessageCount)
        {
            _observableBus = observableBus;
            _log = log;
            _channel = channel;

            // Starts with false so subscribers see a state before any connection event arrives.
            // Then it emits true per connection and false per disconnection, so connect then drop
            // yields false, true, false.
            IsConnected = Observable.Return(false)
                .Merge(_channel.Connections.Select(_ => true))
                .Merge(_channel.Disconnections.Select(_ => false));

            // With BufferUpTo(100) set on the builder, 100 is passed along. Otherwise the overload
            // without a count is used.
            var outgoingMessages = bufferMessageCount.HasValue
                ? _observableBus.PausableBuffered(IsConnected, bufferMessageCount.Value!)
                : _observableBus.PausableBuffered(IsConnected);

            // An exception from a publish is logged, then Retry resubscribes to the outgoing
            // stream, so one failure does not end sending. The subscription is kept so Dispose can
            // stop it.
            _outgoing = outgoingMessages.SelectMany(PublishMessage).DoOnError(LogSendingException).Retry().Subscribe();
            // Called last, so the outgoing subscription already exists when the channel begins
            // connecting.
            _channel.Start(RegisterMessageSubscriber);
        }

        /// <summary>
        /// An iterator, so registration runs only when the channel enumerates it for the realm
        /// proxy it passes in. The local bus is the observer that receives incoming records.
        /// </summary>
        private IEnumerable<Task<IAsyncDisposable>> RegisterMessageSubscriber(WampSharp.V2.Client.IWampRealmProxy realmProxy)
        {
            yield return realmProxy.Services.RegisterSubscriber(new MessageSubscriber(_log, _observableBus));
        }

        private Task<long?> PublishMessage(MessageRecord message)
        {
            _log.Verbose("Publishing message in WAMP bus: {Message}", JsonConvert.SerializeObject(message));
            // The channel's current RealmProxy is read at each publish. ExcludeMe = false asks the
            // router to deliver the publication to this session too, so this bus's own messages
            // also come back through MessageSubscriber.
            return _channel.RealmProxy.TopicContainer.GetTopicByUri(MessageRecordTopic).Publish(new WampSharp.V2.Core.Contracts.PublishOptions() { ExcludeMe = false }, message);
        }

        private void LogSendingException(Exception exception)
        {
            _log.Warning(exception, "Error sending message in WAMP bus");
        }

        public void Broadcast(IBusEvent busEvent) => _observableBus.Broadcast(busEvent);

        public void SendCommand(IBusCommand command) => _observableBus.SendCommand(command);

        public Task<TResponse> Request<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class => _observableBus.Request(request);

        public Task<IEnumerable<TResponse>> MulticastRequest<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request, TimeSpan timeout)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class => _observableBus.MulticastRequest(request, timeout);

        public void Dispose()
        {
            // Blocks until the channel is disposed, then stops outgoing publishing, then disposes
            // the local bus.
            _channel.DisposeAsync().ConfigureAwait(false).GetAwaiter().GetResult();
            _outgoing.Dispose();
            _observableBus.Dispose();
        }

        private class MessageSubscriber
        {
            public MessageSubscriber(ILogger log, IObserver<MessageRecord> messageObserver)
            {
                _log = log;
                _messageObserver = messageObserver;
            }
            private readonly ILogger _log;
            private readonly IObserver<MessageRecord> _messageObserver;

            [WampSharp.V2.PubSub.WampTopic(MessageRecordTopic)]
            public void Receive(MessageRecord record)
            {
                _log.Verbose("Received message in WAMP bus: {Message}", JsonConvert.SerializeObject(record));
                _messageObserver.OnNext(record);
            }
        }
    }
}
