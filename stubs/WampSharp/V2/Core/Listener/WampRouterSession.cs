// Part of the WampSharp stand-in (not served here): the router's side of one client connection. It
// takes the client through joining a realm (with authentication), then checks and carries out its
// registrations, calls, subscriptions and publications, and answers the invocations routed to it.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using WampSharp.Core.Listener;
using WampSharp.Logging;
using WampSharp.V2.Authentication;
using WampSharp.V2.Binding;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2.Realm;

namespace WampSharp.V2.Core.Listener
{
    internal sealed class WampRouterSession
    {
        private static readonly Logger Log = LogProvider.GetLogger(nameof(WampRouterSession));

        private enum State { AwaitingHello, Challenged, Established, Closed }

        private readonly IWampConnection _connection;
        private readonly IWampSessionAuthenticatorFactory _authenticatorFactory;
        private readonly WampRealmContainer _realms;
        private readonly Action<WampRouterSession> _ended;
        private readonly object _gate = new object();
        private State _state = State.AwaitingHello;
        private string _realmName;
        private WampRealm _realm;
        private IWampSessionAuthenticator _authenticator;
        private IWampAuthorizer _authorizer;

        /// <summary>Invocations routed to this session as callee, by invocation id.</summary>
        private readonly ConcurrentDictionary<long, PendingInvocation> _invocations = new ConcurrentDictionary<long, PendingInvocation>();
        /// <summary>Calls of this session as caller still waiting for their callee, by call request id.</summary>
        private readonly ConcurrentDictionary<long, (WampRouterSession Callee, long InvocationId)> _callsInFlight =
            new ConcurrentDictionary<long, (WampRouterSession, long)>();
        private long _lastInvocationId;

        public WampRouterSession(IWampConnection connection, IWampBinding binding, IWampSessionAuthenticatorFactory authenticatorFactory,
            WampRealmContainer realms, Action<WampRouterSession> ended)
        {
            _connection = connection;
            _authenticatorFactory = authenticatorFactory;
            _realms = realms;
            _ended = ended;
            SessionId = WampRealm.NewId();
            _connection.MessageArrived += OnMessage;
            _connection.ConnectionClosed += OnConnectionClosed;
        }

        public long SessionId { get; }

        public string AuthenticationRole { get; private set; }

        private void OnMessage(JObject message)
        {
            try
            {
                Handle(message);
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, () => "Failed to handle a message of session " + SessionId, e);
                Abort(WampErrors.ProtocolViolation, e.Message);
            }
        }

        private void Handle(JObject message)
        {
            var type = WampMessages.TypeOf(message);
            State state;
            lock (_gate) state = _state;

            switch (state)
            {
                case State.AwaitingHello when type == WampMessages.Hello:
                    OnHello(message);
                    return;
                case State.Challenged when type == WampMessages.Authenticate:
                    OnAuthenticate(message);
                    return;
                case State.Closed:
                    return;
            }

            if (type == WampMessages.Abort)
            {
                End();
                _connection.Dispose();
                return;
            }

            if (state != State.Established)
            {
                Abort(WampErrors.ProtocolViolation, "Unexpected message '" + type + "' before the session was established");
                return;
            }

            var requestId = WampMessages.Long(message, "req");
            switch (type)
            {
                case WampMessages.Goodbye:
                    End();
                    TrySend(WampMessages.Create(WampMessages.Goodbye, new { reason = WampErrors.GoodbyeAndOut }));
                    _connection.Dispose();
                    break;
                case WampMessages.Register:
                    OnRegister(requestId, WampMessages.Text(message, "procedure"));
                    break;
                case WampMessages.Unregister:
                    if (_realm.Unregister(this, WampMessages.Long(message, "reg")))
                        TrySend(WampMessages.Create(WampMessages.Unregistered, new { req = requestId }));
                    else
                        SendError(requestId, WampErrors.NoSuchRegistration, "No such registration");
                    break;
                case WampMessages.Call:
                    OnCall(requestId, WampMessages.Text(message, "procedure"), message["args"] as JArray, message["kwargs"] as JObject);
                    break;
                case WampMessages.Cancel:
                    if (_callsInFlight.TryRemove(requestId, out var call))
                    {
                        call.Callee.Interrupt(call.InvocationId);
                        SendError(requestId, WampErrors.Canceled, "The call was canceled");
                    }
                    break;
                case WampMessages.Yield:
                case WampMessages.Error:
                    if (_invocations.TryRemove(requestId, out var invocation))
                        invocation.Caller.Answer(invocation.CallRequestId, message);
                    break;
                case WampMessages.Subscribe:
                    OnSubscribe(requestId, WampMessages.Text(message, "topic"));
                    break;
                case WampMessages.Unsubscribe:
                    if (_realm.Unsubscribe(this, WampMessages.Long(message, "sub")))
                        TrySend(WampMessages.Create(WampMessages.Unsubscribed, new { req = requestId }));
                    else
                        SendError(requestId, WampErrors.NoSuchSubscription, "No such subscription");
                    break;
                case WampMessages.Publish:
                    OnPublish(requestId, message);
                    break;
                default:
                    Abort(WampErrors.ProtocolViolation, "Unknown message '" + type + "'");
                    break;
            }
        }

        private void OnHello(JObject message)
        {
            _realmName = WampMessages.Text(message, "realm");
            if (string.IsNullOrEmpty(_realmName))
            {
                Abort(WampErrors.NoSuchRealm, "No realm given");
                return;
            }

            if (_authenticatorFactory == null)
            {
                Welcome();
                return;
            }

            var details = new WampPendingClientDetails
            {
                Realm = _realmName,
                HelloDetails = new HelloDetails
                {
                    AuthenticationMethods = message["authmethods"]?.Type == JTokenType.Array ? message["authmethods"].ToObject<string[]>() : null,
                    AuthenticationId = WampMessages.Text(message, "authid")
                }
            };

            try
            {
                _authenticator = _authenticatorFactory.GetSessionAuthenticator(details, null)
                                 ?? throw new WampAuthenticationException("No authenticator for this client", WampErrors.CannotAuthenticate);
            }
            catch (WampException e)
            {
                Abort(e.ErrorUri, e.Message);
                return;
            }
            catch (Exception e)
            {
                Abort(WampErrors.CannotAuthenticate, e.Message);
                return;
            }

            if (_authenticator.IsAuthenticated)
            {
                Welcome();
                return;
            }

            lock (_gate) _state = State.Challenged;
            TrySend(WampMessages.Create(WampMessages.Challenge, new { authmethod = _authenticator.AuthenticationMethod }));
        }

        private void OnAuthenticate(JObject message)
        {
            try
            {
                _authenticator.Authenticate(WampMessages.Text(message, "signature"), new AuthenticateExtraData());
            }
            catch (WampException e)
            {
                Abort(e.ErrorUri, e.Message);
                return;
            }
            catch (Exception e)
            {
                Abort(WampErrors.AuthenticationFailed, e.Message);
                return;
            }

            if (_authenticator.IsAuthenticated)
                Welcome();
            else
                Abort(WampErrors.AuthenticationFailed, "Authentication failed");
        }

        private void Welcome()
        {
            var details = _authenticator?.WelcomeDetails ?? new WelcomeDetails();
            details.AuthenticationMethod = details.AuthenticationMethod ?? _authenticator?.AuthenticationMethod ?? "anonymous";
            details.AuthenticationId = details.AuthenticationId ?? _authenticator?.AuthenticationId;
            _authorizer = _authenticator?.Authorizer;
            AuthenticationRole = details.AuthenticationRole;

            _realm = _realms.Get(_realmName);
            lock (_gate) _state = State.Established;
            _realm.Join(this);

            // WELCOME here carries only the authentication fields. WAMP, which WampSharp's router
            // follows, also requires the router's roles in the WELCOME details, and this stub
            // never sends them.
            TrySend(WampMessages.Create(WampMessages.Welcome, new
            {
                session = SessionId,
                details = new JObject
                {
                    ["authrole"] = details.AuthenticationRole,
                    ["authmethod"] = details.AuthenticationMethod,
                    ["authid"] = details.AuthenticationId,
                    ["authprovider"] = details.AuthenticationProvider
                }
            }));
        }

        private void OnRegister(long requestId, string procedure)
        {
            // In this stub the authorizer always gets empty options (new RegisterOptions, and
            // likewise for calls, subscriptions and publications below), whatever the client sent.
            // WampSharp passes the options read from the client's message.
            if (_authorizer != null && !_authorizer.CanRegister(new RegisterOptions(), procedure))
            {
                SendError(requestId, WampErrors.NotAuthorized, "Not authorized to register " + procedure);
                return;
            }

            try
            {
                var registrationId = _realm.Register(this, procedure);
                TrySend(WampMessages.Create(WampMessages.Registered, new { req = requestId, reg = registrationId }));
            }
            catch (WampException e)
            {
                SendError(requestId, e);
            }
        }

        private void OnCall(long requestId, string procedure, JArray arguments, JObject argumentsKeywords)
        {
            if (_authorizer != null && !_authorizer.CanCall(new CallOptions(), procedure))
            {
                SendError(requestId, WampErrors.NotAuthorized, "Not authorized to call " + procedure);
                return;
            }

            _realm.Call(this, requestId, procedure, arguments, argumentsKeywords);
        }

        private void OnSubscribe(long requestId, string topic)
        {
            if (_authorizer != null && !_authorizer.CanSubscribe(new SubscribeOptions(), topic))
            {
                SendError(requestId, WampErrors.NotAuthorized, "Not authorized to subscribe to " + topic);
                return;
            }

            TrySend(WampMessages.Create(WampMessages.Subscribed, new { req = requestId, sub = _realm.Subscribe(this, topic) }));
        }

        private void OnPublish(long requestId, JObject message)
        {
            var topic = WampMessages.Text(message, "topic");
            if (_authorizer != null && !_authorizer.CanPublish(new PublishOptions(), topic))
            {
                SendError(requestId, WampErrors.NotAuthorized, "Not authorized to publish to " + topic);
                return;
            }

            var excludeMe = (bool?)message["exclude_me"] ?? true;
            var publicationId = _realm.Publish(this, topic, message["args"] as JArray, message["kwargs"] as JObject, excludeMe);
            // This stub answers every publication with PUBLISHED. Under WAMP, which WampSharp
            // follows, PUBLISHED is sent only when the publish asks for acknowledgement.
            TrySend(WampMessages.Create(WampMessages.Published, new { req = requestId, pub = publicationId }));
        }

        /// <summary>Passes a call on to this session as callee.</summary>
        public void Invoke(WampRouterSession caller, long callRequestId, long registrationId, JArray arguments, JObject argumentsKeywords)
        {
            var invocationId = Interlocked.Increment(ref _lastInvocationId);
            // Both entries exist before the invocation goes out, since the answer may come back at once.
            _invocations[invocationId] = new PendingInvocation(caller, callRequestId);
            caller._callsInFlight[callRequestId] = (this, invocationId);

            if (!TrySend(WampMessages.Create(WampMessages.Invocation, new { req = invocationId, reg = registrationId, args = arguments, kwargs = argumentsKeywords })))
            {
                _invocations.TryRemove(invocationId, out _);
                caller.Answer(callRequestId, WampMessages.Create(WampMessages.Error, new { uri = WampErrors.CalleeUnregistered, args = new JArray("The callee is gone") }));
            }
        }

        private void Interrupt(long invocationId)
        {
            if (_invocations.TryRemove(invocationId, out _))
                TrySend(WampMessages.Create(WampMessages.Interrupt, new { req = invocationId }));
        }

        /// <summary>Passes the callee's yield or error on to this session as caller.</summary>
        private void Answer(long callRequestId, JObject answer)
        {
            if (!_callsInFlight.TryRemove(callRequestId, out _))
                return;

            if (WampMessages.TypeOf(answer) == WampMessages.Yield)
                SendResult(callRequestId, answer["args"] as JArray, answer["kwargs"] as JObject);
            else
                TrySend(WampMessages.Create(WampMessages.Error, new
                {
                    req = callRequestId,
                    uri = WampMessages.Text(answer, "uri"),
                    details = answer["details"],
                    args = answer["args"],
                    kwargs = answer["kwargs"]
                }));
        }

        public void SendResult(long requestId, JArray arguments, JObject argumentsKeywords) =>
            TrySend(WampMessages.Create(WampMessages.Result, new { req = requestId, args = arguments, kwargs = argumentsKeywords }));

        public void SendError(long requestId, string errorUri, string message) =>
            TrySend(WampMessages.Create(WampMessages.Error, new { req = requestId, uri = errorUri, details = new JObject(), args = new JArray(message) }));

        public void SendError(long requestId, WampException error) =>
            TrySend(WampMessages.Create(WampMessages.Error, new
            {
                req = requestId,
                uri = error.ErrorUri,
                details = error.Details == null ? new JObject() : JObject.FromObject(error.Details),
                args = error.Arguments == null ? null : JArray.FromObject(error.Arguments),
                kwargs = error.ArgumentsKeywords == null ? null : JObject.FromObject(error.ArgumentsKeywords)
            }));

        public void SendEvent(long subscriptionId, long publicationId, JArray arguments, JObject argumentsKeywords) =>
            TrySend(WampMessages.Create(WampMessages.Event, new { sub = subscriptionId, pub = publicationId, args = arguments, kwargs = argumentsKeywords }));

        /// <summary>Ends the session from the router's side: the client is told why, then disconnected.</summary>
        public void Kill(string reason, string message)
        {
            // The session ends first, so that the client's answer finds it closed.
            End();
            TrySend(WampMessages.Create(WampMessages.Goodbye, new { reason, message }));
            _connection.Dispose();
        }

        private void Abort(string reason, string message)
        {
            End();
            TrySend(WampMessages.Create(WampMessages.Abort, new { reason, message }));
            _connection.Dispose();
        }

        private void OnConnectionClosed(Exception error)
        {
            if (error != null)
                Log(LogLevel.Warn, () => "Connection of session " + SessionId + " failed", error);
            End();
        }

        /// <summary>Leaves the realm; calls routed to this session fail, and calls it made are interrupted.</summary>
        private void End()
        {
            lock (_gate)
            {
                if (_state == State.Closed)
                    return;
                _state = State.Closed;
            }

            _realm?.Leave(this);

            foreach (var invocationId in _invocations.Keys.ToList())
                if (_invocations.TryRemove(invocationId, out var invocation))
                    invocation.Caller.Answer(invocation.CallRequestId,
                        WampMessages.Create(WampMessages.Error, new { uri = WampErrors.CalleeUnregistered, args = new JArray("The callee left the realm") }));

            foreach (var call in _callsInFlight.Values.ToList())
                call.Callee.Interrupt(call.InvocationId);
            _callsInFlight.Clear();

            _ended(this);
        }

        /// <summary>Disconnects the client, as when the router shuts down.</summary>
        public void Close()
        {
            Kill(WampErrors.SystemShutdown, "The router is shutting down");
        }

        private bool TrySend(JObject message)
        {
            try
            {
                _connection.Send(message);
                return true;
            }
            catch (Exception e)
            {
                Log(LogLevel.Debug, () => "Could not send to session " + SessionId, e);
                return false;
            }
        }

        private sealed class PendingInvocation
        {
            public PendingInvocation(WampRouterSession caller, long callRequestId)
            {
                Caller = caller;
                CallRequestId = callRequestId;
            }

            public WampRouterSession Caller { get; }
            public long CallRequestId { get; }
        }
    }
}
