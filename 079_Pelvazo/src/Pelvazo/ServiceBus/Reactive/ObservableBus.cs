/*
 * Runs an in-process message bus on Reactive Extensions with two synchronized subjects. Send
 * methods wrap each event, command, request or response in a MessageRecord and push it to the
 * outgoing subject, where observers of the bus receive it on the sending scheduler. Records given
 * to the bus through OnNext enter the incoming subject, are filtered by kind and type name, and
 * reach handlers on the handling scheduler. Outgoing records reach handlers only if a subscriber
 * feeds them back through OnNext. Requests carry a fresh Guid and complete on a Response with that
 * id.
 */
using Pelvazo.ServiceBus.Reactive;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Reactive.Subjects;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Threading;
using System.Reactive.Threading.Tasks;
using Pelvazo.ServiceBus.Api;
namespace Pelvazo.ServiceBus.Reactive
{
    public class ObservableBus : IServiceBus, IDisposable, ISubject<MessageRecord>
    {
        private readonly IScheduler _handlingScheduler;
        private readonly IScheduler _sendingScheduler;
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private readonly CompositeDisposable _disposables;
        private readonly ISubject<MessageRecord, MessageRecord> _incomingMessages;
        private readonly ISubject<MessageRecord, MessageRecord> _outgoingMessages;
        public ObservableBus(IEnumerable<Func<ObservableBus, IDisposable>> subscriptions, IScheduler handlingScheduler, IScheduler sendingScheduler)
        {
            _handlingScheduler = handlingScheduler;
            _sendingScheduler = sendingScheduler;
            var incoming = new Subject<MessageRecord>();
            // Serializes OnNext, OnError and OnCompleted from concurrent callers, so subscribers
            // never see overlapping calls.
            _incomingMessages = Subject.Synchronize(incoming);
            var outgoing = new Subject<MessageRecord>();
            _outgoingMessages = Subject.Synchronize(outgoing);
            // Assigned last so the schedulers and subjects already exist when the factories run,
            // because they call Subscribe, which reads _incomingMessages and _handlingScheduler.
            // CompositeDisposable enumerates the factories here, so every handler is subscribed
            // before the constructor returns.
            _disposables =
                new CompositeDisposable(
                    subscriptions.Select(subscribe => subscribe(this)))
                {
                    incoming,
                    outgoing
                };
        }
        public void Broadcast(IBusEvent busEvent)
        {
            _outgoingMessages.OnNext(new MessageRecord
            {
                Kind = MessageKind.Event,
                MessageTypes = MessageTypes<IBusEvent>(busEvent),
                Message = busEvent
            });
        }
        public void SendCommand(IBusCommand command)
        {
            _outgoingMessages.OnNext(new MessageRecord
            {
                Kind = MessageKind.Command,
                MessageTypes = MessageTypes<IBusCommand>(command),
                Message = command
            });
        }
        public Task<TResponse> Request<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request)
            where TResponse : class
            where TRequest : class, IBusRequest<TRequest, TResponse>
        {
            var requestId = Guid.NewGuid();
            // Subscribed before the request is sent, because the subject does not replay and a
            // response produced synchronously would otherwise be missed. The task takes the first
            // matching Response, is cancelled on Dispose, and faults if the incoming stream ends
            // first.
            var awaitable = 
                Messages<TResponse>(MessageKind.Response)
                .Where(m => m.RequestId == requestId)
                .Select(m => m.Message)
                .FirstAsync()
                .ToTask(_cancellation.Token);
            _outgoingMessages.OnNext(new MessageRecord
            {
                Kind = MessageKind.Request,
                RequestId = requestId,
                MessageTypes = MessageTypes<IBusRequest<TRequest, TResponse>>(request),
                Message = request
            });
            return awaitable;
        }
        public Task<IEnumerable<TResponse>> MulticastRequest<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request, TimeSpan timeout)
            where TResponse : class
            where TRequest : class, IBusRequest<TRequest, TResponse>
        {
            var requestId = Guid.NewGuid();
            // Buffer(timeout) collects every matching response in the first window of that length
            // after subscription, and FirstAsync keeps only that window, so the task yields an
            // empty list when no handler answers in time.
            var awaitable = Messages<TResponse>(MessageKind.Response)
            .Where(message => message.RequestId == requestId)
            .Select(message => message.Message)
            .Buffer(timeout)
            .FirstAsync()
            .Cast<IEnumerable<TResponse>>()
            .ToTask(_cancellation.Token);
            _outgoingMessages.OnNext(new MessageRecord
            {
                Kind = MessageKind.Request,
                RequestId = requestId,
                MessageTypes = MessageTypes<IBusRequest<TRequest, TResponse>>(request),
                Message = request
            });
            return awaitable;
        }
        /// <summary>
        /// Lists the full names a message can be matched by: the runtime type's interfaces that are
        /// assignable to T, except T itself, followed by the runtime type. For OrderPlaced
        /// implementing IOrderEvent, which extends IBusEvent, T = IBusEvent gives IOrderEvent and
        /// OrderPlaced, so listeners for IBusEvent itself match nothing. Base classes are not
        /// listed.
        /// </summary>
        private static ICollection<string> MessageTypes<T>(object message)
        {
            return
                message.GetType().GetInterfaces()
                    .Where(typeof(T).IsAssignableFrom)
                    .Where(t => t != typeof(T))
                    .Append(message.GetType())
                    .Select(i => i.FullName)
                    .ToList();
        }
        internal IDisposable Subscribe<T>(IBusEventListener<T> eventListener)
            where T : class, IBusEvent
        {
            return
                Messages<T>(MessageKind.Event)
                    .Select(c => c.Message)
                    .Subscribe(eventListener.Handle);
        }
        internal IDisposable Subscribe<T>(IBusCommandHandler<T> commandHandler)
            where T : class, IBusCommand
        {
            return
                Messages<T>(MessageKind.Command)
                    .Select(c => c.Message)
                    .Where(commandHandler.CanHandle)
                    .Subscribe(commandHandler.Handle);
        }
        internal IDisposable Subscribe<TRequest, TResponse>(IBusRequestHandler<TRequest, TResponse> requestHandler)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            // Each response the handler emits is paired with its request's id and sent back as a
            // Response. RequestId.Value throws for an incoming Request record that has no id.
            return Messages<TRequest>(MessageKind.Request)
                .SelectMany(request => requestHandler.Respond(request.Message).Select(response => new { request.RequestId, response }))
                .Subscribe(response =>
                    Respond(response.RequestId.Value, response.response));
        }
        internal IDisposable Subscribe<TRequest, TResponse>(IAsyncBusRequestHandler<TRequest, TResponse> requestHandler)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            return Messages<TRequest>(MessageKind.Request)
                .SelectMany(request => requestHandler.Respond(request.Message).Select(response => new { request.RequestId, response }))
                .Subscribe(response =>
                    Respond(response.RequestId.Value, response.response));
        }
        /// <summary>
        /// Matching is by full type name, then the payload is cast to T. Delivery moves to the
        /// handling scheduler, so handlers run there rather than on the thread that called OnNext.
        /// </summary>
        private IObservable<TypedMessage<T>> Messages<T>(MessageKind kind)
        {
            return _incomingMessages
                .Where(m => m.Kind == kind)
                .Where(m => m.MessageTypes.Contains(typeof(T).FullName))
                .Select(m => new TypedMessage<T>(m.RequestId, (T)m.Message))
                .ObserveOn(_handlingScheduler);
        }
        /// <summary>
        /// MessageTypes&lt;object&gt; keeps every interface of the response plus its concrete type,
        /// so a requester waiting on any of them matches.
        /// </summary>
        private void Respond(Guid requestId, object response)
        {
            _outgoingMessages.OnNext(new MessageRecord
            {
                Kind = MessageKind.Response,
                RequestId = requestId,
                MessageTypes = MessageTypes<object>(response),
                Message = response
            });
        }
        /// <summary>
        /// OnCompleted or OnError ends the incoming subject, which ends all handler pipelines and
        /// faults pending Request tasks.
        /// </summary>
        public void OnNext(MessageRecord value) => _incomingMessages.OnNext(value);
        public void OnError(Exception error) => _incomingMessages.OnError(error);
        public void OnCompleted() => _incomingMessages.OnCompleted();
        /// <summary>
        /// Observers get outgoing records on the sending scheduler, and only those sent after they
        /// subscribe.
        /// </summary>
        public IDisposable Subscribe(IObserver<MessageRecord> observer)
        {
            return _outgoingMessages.ObserveOn(_sendingScheduler).Subscribe(observer);
        }
        /// <summary>
        /// Handler subscriptions and subjects are disposed first, then the token cancels any
        /// request tasks still waiting.
        /// </summary>
        public void Dispose()
        {
            _disposables.Dispose();
            if (!_cancellation.IsCancellationRequested)
                _cancellation.Cancel();
            _cancellation.Dispose();
        }
        private record TypedMessage<T>(Guid? RequestId, T Message);
    }
}
