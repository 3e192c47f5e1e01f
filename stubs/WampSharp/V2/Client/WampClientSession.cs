// Part of the WampSharp stand-in (not served here): the client's side of a session in a realm. It
// joins the realm (answering the router's challenge), sends requests and matches their answers, runs
// the invocations of its registered callees and delivers the events of its subscriptions.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WampSharp.Core.Listener;
using WampSharp.Logging;
using WampSharp.V2.Binding;
using WampSharp.V2.CalleeProxy;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2.PubSub;

namespace WampSharp.V2.Client
{
    internal sealed class WampClientSession : IWampRealmProxy, IWampClientConnectionMonitor, IWampRealmServiceProvider, IWampTopicContainerProxy
    {
        private static readonly Logger Log = LogProvider.GetLogger(nameof(WampClientSession));

        private enum State { Disconnected, Joining, Established, Closing }

        private readonly IControlledWampConnection _connection;
        private readonly IWampClientAuthenticator _authenticator;
        private readonly JsonSerializer _serializer;
        private readonly object _gate = new object();
        private State _state = State.Disconnected;
        private long _sessionId;
        private TaskCompletionSource<bool> _joined;
        private TaskCompletionSource<GoodbyeMessage> _goodbye;
        private long _lastRequestId;

        private readonly ConcurrentDictionary<long, PendingRequest> _requests = new ConcurrentDictionary<long, PendingRequest>();
        private readonly ConcurrentDictionary<long, LocalMethod> _registrations = new ConcurrentDictionary<long, LocalMethod>();
        private readonly ConcurrentDictionary<long, LocalMethod> _subscriptions = new ConcurrentDictionary<long, LocalMethod>();
        private readonly ConcurrentDictionary<long, CancellationTokenSource> _invocations = new ConcurrentDictionary<long, CancellationTokenSource>();

        public WampClientSession(string realm, IControlledWampConnection connection, IWampBinding binding, IWampClientAuthenticator authenticator)
        {
            Name = realm;
            _connection = connection;
            _authenticator = authenticator ?? new DefaultWampClientAuthenticator();
            _serializer = binding.Serializer;
            _connection.MessageArrived += OnMessage;
            _connection.ConnectionClosed += error => Teardown(SessionCloseType.Disconnection, null, null, error);
        }

        public string Name { get; }
        public IWampRealmServiceProvider Services => this;
        public IWampClientConnectionMonitor Monitor => this;
        public IWampTopicContainerProxy TopicContainer => this;

        public bool IsConnected
        {
            get { lock (_gate) return _state == State.Established; }
        }

        public event EventHandler<WampSessionCreatedEventArgs> ConnectionEstablished;
        public event EventHandler<WampSessionCloseEventArgs> ConnectionBroken;
        public event EventHandler<WampConnectionErrorEventArgs> ConnectionError;

        // ---- joining and leaving ----

        public Task Open()
        {
            TaskCompletionSource<bool> joined;
            lock (_gate)
            {
                if (_state == State.Established) return Task.CompletedTask;
                if (_state == State.Joining) return _joined.Task;
                if (_state == State.Closing) return Task.FromException(new InvalidOperationException("The session is closing"));
                _state = State.Joining;
                _joined = joined = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            }

            ConnectAndJoin();
            return joined.Task;
        }

        private async void ConnectAndJoin()
        {
            try
            {
                await _connection.Connect().ConfigureAwait(false);
                _connection.Send(WampMessages.Create(WampMessages.Hello, new
                {
                    realm = Name,
                    authmethods = _authenticator.AuthenticationMethods,
                    authid = _authenticator.AuthenticationId
                }));
            }
            catch (Exception e)
            {
                Teardown(SessionCloseType.Disconnection, null, null, e);
            }
        }

        public void Close()
        {
            Teardown(SessionCloseType.Disconnection, null, null, null, disconnect: true);
        }

        public Task<GoodbyeMessage> Close(string reason, GoodbyeDetails details)
        {
            TaskCompletionSource<GoodbyeMessage> goodbye;
            lock (_gate)
            {
                if (_state != State.Established)
                    return Task.FromException<GoodbyeMessage>(new WampSessionNotEstablishedException());
                _state = State.Closing;
                _goodbye = goodbye = new TaskCompletionSource<GoodbyeMessage>(TaskCreationOptions.RunContinuationsAsynchronously);
            }

            try
            {
                _connection.Send(WampMessages.Create(WampMessages.Goodbye, new { reason, message = details?.Message }));
            }
            catch (Exception e)
            {
                Teardown(SessionCloseType.Disconnection, null, null, e);
            }

            return goodbye.Task;
        }

        private void OnMessage(JObject message)
        {
            try
            {
                Handle(message);
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, () => "Failed to handle a message of realm " + Name, e);
            }
        }

        private void Handle(JObject message)
        {
            switch (WampMessages.TypeOf(message))
            {
                case WampMessages.Welcome:
                    OnWelcome(message);
                    break;
                case WampMessages.Challenge:
                    OnChallenge(message);
                    break;
                case WampMessages.Abort:
                    Teardown(SessionCloseType.Abort, WampMessages.Text(message, "reason"), new GoodbyeDetails { Message = WampMessages.Text(message, "message") }, null,
                        disconnect: true);
                    break;
                case WampMessages.Goodbye:
                    OnGoodbye(message);
                    break;
                case WampMessages.Error:
                    if (_requests.TryRemove(WampMessages.Long(message, "req"), out var failed))
                        failed.Fail(ToException(message));
                    break;
                case WampMessages.Invocation:
                    OnInvocation(message);
                    break;
                case WampMessages.Interrupt:
                    if (_invocations.TryGetValue(WampMessages.Long(message, "req"), out var invocation))
                        invocation.Cancel();
                    break;
                case WampMessages.Event:
                    OnEvent(message);
                    break;
                default:
                    if (_requests.TryRemove(WampMessages.Long(message, "req"), out var answered))
                        answered.Complete(message);
                    break;
            }
        }

        private void OnWelcome(JObject message)
        {
            var details = message["details"] as JObject ?? new JObject();
            var welcome = new WelcomeDetails
            {
                AuthenticationRole = (string)details["authrole"],
                AuthenticationMethod = (string)details["authmethod"],
                AuthenticationId = (string)details["authid"],
                AuthenticationProvider = (string)details["authprovider"]
            };

            TaskCompletionSource<bool> joined;
            long sessionId;
            lock (_gate)
            {
                if (_state != State.Joining) return;
                _state = State.Established;
                _sessionId = sessionId = WampMessages.Long(message, "session");
                joined = _joined;
                _joined = null;
            }

            ConnectionEstablished?.Invoke(this, new WampSessionCreatedEventArgs(sessionId, welcome));
            joined.TrySetResult(true);
        }

        private void OnChallenge(JObject message)
        {
            AuthenticationResponse response;
            try
            {
                // The authenticator gets an empty ChallengeDetails here, so the challenge's extra
                // fields never reach it; in WampSharp it gets the details the router's challenge
                // carried.
                response = _authenticator.Authenticate(WampMessages.Text(message, "authmethod"), new ChallengeDetails());
            }
            catch (WampException e)
            {
                Teardown(SessionCloseType.Abort, e.ErrorUri, new GoodbyeDetails { Message = e.Message }, null, e, disconnect: true,
                    beforeDisconnect: () => TrySend(WampMessages.Create(WampMessages.Abort, new { reason = e.ErrorUri, message = e.Message })));
                return;
            }

            _connection.Send(WampMessages.Create(WampMessages.Authenticate, new { signature = response?.Signature }));
        }

        private void OnGoodbye(JObject message)
        {
            var reason = WampMessages.Text(message, "reason");
            var details = new GoodbyeDetails { Message = WampMessages.Text(message, "message") };
            bool answersOurGoodbye;
            lock (_gate) answersOurGoodbye = _state == State.Closing;

            // The session ends before the router's goodbye is answered, so that no answer goes out twice.
            Teardown(SessionCloseType.Goodbye, reason, details, null, disconnect: true,
                beforeDisconnect: answersOurGoodbye ? null : () => TrySend(WampMessages.Create(WampMessages.Goodbye, new { reason = WampErrors.GoodbyeAndOut })),
                goodbyeAnswer: new GoodbyeMessage { Reason = reason, Details = details });
        }

        /// <summary>
        /// Ends the session: pending requests fail, registrations and subscriptions are dropped, running
        /// invocations are canceled, and a join under way fails; a goodbye under way gets
        /// <paramref name="goodbyeAnswer"/> or fails. With <paramref name="disconnect"/> the connection is
        /// closed (after <paramref name="beforeDisconnect"/>) before anyone is told, so that a client that
        /// opens again at once gets a new connection.
        /// </summary>
        private void Teardown(SessionCloseType closeType, string reason, GoodbyeDetails details, Exception error, Exception joinError = null,
            bool disconnect = false, Action beforeDisconnect = null, GoodbyeMessage goodbyeAnswer = null)
        {
            State state;
            long sessionId;
            TaskCompletionSource<bool> joined;
            TaskCompletionSource<GoodbyeMessage> goodbye;
            lock (_gate)
            {
                state = _state;
                _state = State.Disconnected;
                sessionId = _sessionId;
                joined = _joined;
                goodbye = _goodbye;
                _joined = null;
                _goodbye = null;
            }

            if (state == State.Disconnected)
            {
                if (disconnect) _connection.Dispose();
                return;
            }

            var broken = new WampConnectionBrokenException(closeType, reason, details, error);
            foreach (var id in _requests.Keys.ToList())
                if (_requests.TryRemove(id, out var request))
                    request.Fail(broken);
            _registrations.Clear();
            _subscriptions.Clear();
            foreach (var invocation in _invocations.Values.ToList())
                invocation.Cancel();

            if (disconnect)
            {
                beforeDisconnect?.Invoke();
                _connection.Dispose();
            }

            if (error != null)
            {
                Log(LogLevel.Warn, () => "Connection to realm " + Name + " failed", error);
                ConnectionError?.Invoke(this, new WampConnectionErrorEventArgs(error));
            }

            if (state == State.Established || state == State.Closing)
                ConnectionBroken?.Invoke(this, new WampSessionCloseEventArgs(closeType, sessionId, details, reason));

            joined?.TrySetException(joinError ?? (error is WampException ? error : broken));
            if (goodbyeAnswer != null)
                goodbye?.TrySetResult(goodbyeAnswer);
            else
                goodbye?.TrySetException(broken);
        }

        // ---- requests ----

        private Task<JObject> Request(string type, JObject fields, Action<JObject> onAnswer = null) => Request(type, fields, onAnswer, out _);

        /// <summary>
        /// Sends a request and gives its answer; <paramref name="onAnswer"/> runs on the receiving thread
        /// before the answer is handed on, so that what it records is in place for the next message.
        /// </summary>
        private Task<JObject> Request(string type, JObject fields, Action<JObject> onAnswer, out long requestId)
        {
            requestId = 0;
            if (!IsConnected)
                return Task.FromException<JObject>(new WampSessionNotEstablishedException());

            requestId = Interlocked.Increment(ref _lastRequestId);
            var request = new PendingRequest(onAnswer);
            _requests[requestId] = request;
            fields.AddFirst(new JProperty("req", requestId));
            fields.AddFirst(new JProperty("t", type));
            try
            {
                _connection.Send(fields);
            }
            catch (Exception e)
            {
                _requests.TryRemove(requestId, out _);
                request.Fail(new WampConnectionBrokenException(SessionCloseType.Disconnection, null, null, e));
            }

            return request.Task;
        }

        private JArray ToArguments(IEnumerable<object> arguments) =>
            new JArray(arguments.Select(a => a == null ? JValue.CreateNull() : JToken.FromObject(a, _serializer)));

        private static WampException ToException(JObject error)
        {
            var details = (error["details"] as JObject)?.Properties().ToDictionary(p => p.Name, p => (object)p.Value)
                          ?? new Dictionary<string, object>();
            var arguments = (error["args"] as JArray)?.Cast<object>().ToArray();
            var keywords = (error["kwargs"] as JObject)?.Properties().ToDictionary(p => p.Name, p => (object)p.Value);
            return new WampException(details, WampMessages.Text(error, "uri"), arguments, keywords);
        }

        private static JObject ToJson(IDictionary<string, object> values, JsonSerializer serializer) =>
            values == null ? null : JObject.FromObject(values, serializer);

        // ---- calling ----

        public TProxy GetCalleeProxy<TProxy>() where TProxy : class => GetCalleeProxy<TProxy>(CalleeProxyInterceptor.Default);

        public TProxy GetCalleeProxy<TProxy>(ICalleeProxyInterceptor interceptor) where TProxy : class =>
            CalleeProxyFactory.Create<TProxy>(this, interceptor ?? CalleeProxyInterceptor.Default);

        /// <summary>Calls a procedure; gives its result value (null for none). A cancellation cancels the call at the router and its callee.</summary>
        internal async Task<JToken> Call(string procedure, IEnumerable<object> arguments, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var answer = Request(WampMessages.Call, new JObject { ["procedure"] = procedure, ["args"] = ToArguments(arguments) }, null, out var requestId);

            using (cancellationToken.Register(() => CancelCall(requestId, cancellationToken)))
            {
                var result = await answer.ConfigureAwait(false);
                var values = result["args"] as JArray;
                return values != null && values.Count > 0 ? values[0] : null;
            }
        }

        private void CancelCall(long requestId, CancellationToken cancellationToken)
        {
            if (!_requests.TryRemove(requestId, out var request))
                return;
            request.Cancel(cancellationToken);
            try
            {
                _connection.Send(WampMessages.Create(WampMessages.Cancel, new { req = requestId }));
            }
            catch (Exception)
            {
                // Without a connection the call ends with the session anyway.
            }
        }

        internal JsonSerializer Serializer => _serializer;

        // ---- registering ----

        public Task<IAsyncDisposable> RegisterCallee(object instance) =>
            RegisterCallee(instance, new CalleeRegistrationInterceptor(new RegisterOptions()));

        public async Task<IAsyncDisposable> RegisterCallee(object instance, ICalleeRegistrationInterceptor interceptor)
        {
            var procedures = LocalMethod.MethodsOf(instance, interceptor.IsCalleeProcedure)
                .Select(m => (Uri: interceptor.GetProcedureUri(m), Method: new LocalMethod(instance, m)))
                .GroupBy(p => p.Uri)
                .Select(g => g.First())
                .ToList();

            var sessionId = CurrentSessionId;
            var registrations = procedures.Select(p => Request(WampMessages.Register, new JObject { ["procedure"] = p.Uri },
                answer => _registrations[WampMessages.Long(answer, "reg")] = p.Method)).ToList();

            return new Undoable(this, sessionId, Unregister, await Settle(registrations, "reg", Unregister).ConfigureAwait(false));
        }

        public async Task<IAsyncDisposable> RegisterSubscriber(object instance)
        {
            var topics = LocalMethod.MethodsOf(instance, m => m.IsDefined(typeof(WampTopicAttribute), true))
                .Select(m => (Topic: ((WampTopicAttribute)m.GetCustomAttributes(typeof(WampTopicAttribute), true)[0]).Topic, Method: new LocalMethod(instance, m)))
                .ToList();

            var sessionId = CurrentSessionId;
            var subscriptions = topics.Select(t => Request(WampMessages.Subscribe, new JObject { ["topic"] = t.Topic },
                answer => _subscriptions[WampMessages.Long(answer, "sub")] = t.Method)).ToList();

            return new Undoable(this, sessionId, Unsubscribe, await Settle(subscriptions, "sub", Unsubscribe).ConfigureAwait(false));
        }

        private long CurrentSessionId
        {
            get { lock (_gate) return _sessionId; }
        }

        /// <summary>Waits for all requests; when one fails, undoes the others and throws the first failure.</summary>
        private static async Task<long[]> Settle(IReadOnlyList<Task<JObject>> requests, string idField, Func<long, Task> undo)
        {
            var ids = new List<long>();
            ExceptionDispatchInfo failure = null;
            foreach (var request in requests)
            {
                try
                {
                    ids.Add(WampMessages.Long(await request.ConfigureAwait(false), idField));
                }
                catch (Exception e)
                {
                    failure = failure ?? ExceptionDispatchInfo.Capture(e);
                }
            }

            if (failure == null)
                return ids.ToArray();

            try
            {
                await Task.WhenAll(ids.Select(undo)).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // The first failure is what the caller needs to see.
            }

            failure.Throw();
            throw failure.SourceException;
        }

        private Task Unregister(long registrationId)
        {
            _registrations.TryRemove(registrationId, out _);
            return Request(WampMessages.Unregister, new JObject { ["reg"] = registrationId });
        }

        private Task Unsubscribe(long subscriptionId)
        {
            _subscriptions.TryRemove(subscriptionId, out _);
            return Request(WampMessages.Unsubscribe, new JObject { ["sub"] = subscriptionId });
        }

        private void OnInvocation(JObject message)
        {
            var invocationId = WampMessages.Long(message, "req");
            if (!_registrations.TryGetValue(WampMessages.Long(message, "reg"), out var method))
            {
                TrySend(WampMessages.Create(WampMessages.Error, new { req = invocationId, uri = WampErrors.NoSuchRegistration, args = new JArray("No such registration") }));
                return;
            }

            var cancellation = new CancellationTokenSource();
            _invocations[invocationId] = cancellation;
            // Run off the receiving thread, so that a callee that waits on the router doesn't hold up its answers.
            Task.Run(() => RunInvocation(invocationId, method, message["args"] as JArray, cancellation));
        }

        private async Task RunInvocation(long invocationId, LocalMethod method, JArray arguments, CancellationTokenSource cancellation)
        {
            try
            {
                var result = await method.Invoke(arguments, _serializer, cancellation.Token).ConfigureAwait(false);
                TrySend(WampMessages.Create(WampMessages.Yield, new { req = invocationId, args = result == null ? new JArray() : new JArray(result) }));
            }
            catch (WampException e)
            {
                TrySend(WampMessages.Create(WampMessages.Error, new
                {
                    req = invocationId,
                    uri = e.ErrorUri,
                    details = ToJson(e.Details, _serializer) ?? new JObject(),
                    args = e.Arguments == null ? null : ToArguments(e.Arguments),
                    kwargs = ToJson(e.ArgumentsKeywords, _serializer)
                }));
            }
            catch (OperationCanceledException) when (cancellation.IsCancellationRequested)
            {
                TrySend(WampMessages.Create(WampMessages.Error, new { req = invocationId, uri = WampErrors.Canceled, args = new JArray("The call was canceled") }));
            }
            catch (Exception e)
            {
                Log(LogLevel.Debug, () => "Callee " + method.Name + " failed", e);
                TrySend(WampMessages.Create(WampMessages.Error, new { req = invocationId, uri = WampErrors.RuntimeError, details = new JObject(), args = new JArray(e.Message) }));
            }
            finally
            {
                _invocations.TryRemove(invocationId, out _);
                cancellation.Dispose();
            }
        }

        private void OnEvent(JObject message)
        {
            if (!_subscriptions.TryGetValue(WampMessages.Long(message, "sub"), out var method))
                return;

            // Events are handled in the order they arrive, on the receiving thread.
            var handled = method.Invoke(message["args"] as JArray, _serializer, CancellationToken.None);
            handled.ContinueWith(t => Log(LogLevel.Warn, () => "Subscriber " + method.Name + " failed", t.Exception),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        // ---- publishing ----

        public IWampTopicProxy GetTopicByUri(string topicUri) => new TopicProxy(this, topicUri);

        private sealed class TopicProxy : IWampTopicProxy
        {
            private readonly WampClientSession _session;

            public TopicProxy(WampClientSession session, string topicUri)
            {
                _session = session;
                TopicUri = topicUri;
            }

            public string TopicUri { get; }

            public async Task<long?> Publish(PublishOptions options, params object[] arguments)
            {
                var answer = await _session.Request(WampMessages.Publish, new JObject
                {
                    ["topic"] = TopicUri,
                    ["args"] = _session.ToArguments(arguments ?? new object[0]),
                    ["exclude_me"] = options?.ExcludeMe ?? true
                }).ConfigureAwait(false);
                return WampMessages.Long(answer, "pub");
            }
        }

        private void TrySend(JObject message)
        {
            try
            {
                _connection.Send(message);
            }
            catch (Exception e)
            {
                Log(LogLevel.Debug, () => "Could not send to the router", e);
            }
        }

        /// <summary>Registrations or subscriptions of one session; disposing undoes those the session still holds.</summary>
        private sealed class Undoable : IAsyncDisposable
        {
            private readonly WampClientSession _session;
            private readonly long _sessionId;
            private readonly Func<long, Task> _undo;
            private long[] _ids;

            public Undoable(WampClientSession session, long sessionId, Func<long, Task> undo, long[] ids)
            {
                _session = session;
                _sessionId = sessionId;
                _undo = undo;
                _ids = ids;
            }

            public async ValueTask DisposeAsync()
            {
                var ids = Interlocked.Exchange(ref _ids, new long[0]);
                // A session that ended took its registrations and subscriptions with it.
                if (!_session.IsConnected || _session.CurrentSessionId != _sessionId)
                    return;
                await Task.WhenAll(ids.Select(_undo)).ConfigureAwait(false);
            }
        }

        private sealed class PendingRequest
        {
            private readonly TaskCompletionSource<JObject> _answer = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
            private readonly Action<JObject> _onAnswer;

            public PendingRequest(Action<JObject> onAnswer)
            {
                _onAnswer = onAnswer;
            }

            public Task<JObject> Task => _answer.Task;

            public void Complete(JObject answer)
            {
                _onAnswer?.Invoke(answer);
                _answer.TrySetResult(answer);
            }

            public void Fail(Exception error) => _answer.TrySetException(error);

            public void Cancel(CancellationToken cancellationToken) => _answer.TrySetCanceled(cancellationToken);
        }
    }
}
