// Part of the WampSharp stand-in (not served here): a realm of the router; it holds the sessions that
// joined it, their procedure registrations and topic subscriptions, and routes calls and events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2.Core.Listener;

namespace WampSharp.V2.Realm
{
    /// <summary>
    /// The stub's hosted realm offers only its name. WampSharp's IWampHostedRealm also exposes the
    /// realm's services and its session created and closed events.
    /// </summary>
    public interface IWampHostedRealm
    {
        string Name { get; }
    }

    public interface IWampRealmContainer
    {
        /// <summary>The realm of that name, created on first use.</summary>
        IWampHostedRealm GetRealmByName(string name);
    }

    internal sealed class WampRealmContainer : IWampRealmContainer
    {
        private readonly Dictionary<string, WampRealm> _realms = new Dictionary<string, WampRealm>();

        public IWampHostedRealm GetRealmByName(string name) => Get(name);

        internal WampRealm Get(string name)
        {
            lock (_realms)
            {
                if (!_realms.TryGetValue(name, out var realm))
                    _realms[name] = realm = new WampRealm(name);
                return realm;
            }
        }
    }

    /// <summary>
    /// A procedure handled inside the router (the meta API): it gets the calling session, the arguments
    /// and keyword arguments, and gives the result value.
    /// </summary>
    internal delegate Task<JToken> InternalProcedure(WampRouterSession caller, JArray arguments, JObject argumentsKeywords);

    internal sealed class WampRealm : IWampHostedRealm
    {
        private static long _lastId = Environment.TickCount & 0xFFFF;

        private readonly object _gate = new object();
        private readonly Dictionary<long, WampRouterSession> _sessions = new Dictionary<long, WampRouterSession>();
        private readonly Dictionary<string, Registration> _registrations = new Dictionary<string, Registration>();
        private readonly Dictionary<long, Subscription> _subscriptions = new Dictionary<long, Subscription>();

        public WampRealm(string name)
        {
            Name = name;
        }

        public string Name { get; }

        internal static long NewId() => Interlocked.Increment(ref _lastId);

        public void Join(WampRouterSession session)
        {
            lock (_gate) _sessions[session.SessionId] = session;
        }

        /// <summary>Drops the session with its registrations and subscriptions.</summary>
        public void Leave(WampRouterSession session)
        {
            lock (_gate)
            {
                _sessions.Remove(session.SessionId);
                foreach (var registration in _registrations.Values.Where(r => r.Callee == session).ToList())
                    _registrations.Remove(registration.Procedure);
                foreach (var subscription in _subscriptions.Values.Where(s => s.Subscriber == session).ToList())
                    _subscriptions.Remove(subscription.Id);
            }
        }

        public IReadOnlyList<WampRouterSession> Sessions
        {
            get { lock (_gate) return _sessions.Values.ToList(); }
        }

        /// <summary>Registers a procedure of a session; a procedure has one callee at a time.</summary>
        public long Register(WampRouterSession callee, string procedure) => Add(new Registration(NewId(), procedure, callee, null));

        /// <summary>Registers a procedure handled inside the router; disposing the handle removes it.</summary>
        public IDisposable RegisterInternal(string procedure, InternalProcedure handler)
        {
            var id = Add(new Registration(NewId(), procedure, null, handler));
            return new Unregistration(this, id);
        }

        private long Add(Registration registration)
        {
            lock (_gate)
            {
                if (_registrations.ContainsKey(registration.Procedure))
                    throw new WampException(WampErrors.ProcedureAlreadyExists, "The procedure " + registration.Procedure + " is already registered");
                _registrations[registration.Procedure] = registration;
                return registration.Id;
            }
        }

        public bool Unregister(WampRouterSession callee, long registrationId)
        {
            lock (_gate)
            {
                var registration = _registrations.Values.FirstOrDefault(r => r.Id == registrationId && r.Callee == callee);
                return registration != null && _registrations.Remove(registration.Procedure);
            }
        }

        /// <summary>Routes a call to the callee of the procedure and answers the caller when it is done.</summary>
        public void Call(WampRouterSession caller, long requestId, string procedure, JArray arguments, JObject argumentsKeywords)
        {
            Registration registration;
            lock (_gate) _registrations.TryGetValue(procedure, out registration);

            if (registration == null)
            {
                caller.SendError(requestId, WampErrors.NoSuchProcedure, "No callee is registered for procedure " + procedure);
            }
            else if (registration.Handler != null)
            {
                CallInternal(caller, requestId, registration.Handler, arguments, argumentsKeywords);
            }
            else
            {
                registration.Callee.Invoke(caller, requestId, registration.Id, arguments, argumentsKeywords);
            }
        }

        private static async void CallInternal(WampRouterSession caller, long requestId, InternalProcedure handler, JArray arguments, JObject argumentsKeywords)
        {
            try
            {
                var result = await handler(caller, arguments ?? new JArray(), argumentsKeywords ?? new JObject()).ConfigureAwait(false);
                caller.SendResult(requestId, result == null ? new JArray() : new JArray(result), null);
            }
            catch (WampException e)
            {
                caller.SendError(requestId, e);
            }
            catch (Exception e)
            {
                caller.SendError(requestId, WampErrors.RuntimeError, e.Message);
            }
        }

        public long Subscribe(WampRouterSession subscriber, string topic)
        {
            // Every Subscribe here makes a new subscription with a new id, even for a topic that
            // already has one. For example, two sessions subscribing to the same topic get two
            // different ids. A WAMP router, as WampSharp implements it, keeps one subscription per
            // topic and gives every subscriber of that topic the same id.
            var subscription = new Subscription(NewId(), topic, subscriber);
            lock (_gate) _subscriptions[subscription.Id] = subscription;
            return subscription.Id;
        }

        public bool Unsubscribe(WampRouterSession subscriber, long subscriptionId)
        {
            lock (_gate)
            {
                return _subscriptions.TryGetValue(subscriptionId, out var subscription)
                       && subscription.Subscriber == subscriber
                       && _subscriptions.Remove(subscriptionId);
            }
        }

        /// <summary>Sends the event to every subscription of the topic; the publisher's own only when it asks for them.</summary>
        public long Publish(WampRouterSession publisher, string topic, JArray arguments, JObject argumentsKeywords, bool excludeMe)
        {
            List<Subscription> receivers;
            lock (_gate)
                receivers = _subscriptions.Values.Where(s => s.Topic == topic && !(excludeMe && s.Subscriber == publisher)).ToList();

            var publicationId = NewId();
            foreach (var subscription in receivers)
                subscription.Subscriber.SendEvent(subscription.Id, publicationId, arguments, argumentsKeywords);
            return publicationId;
        }

        private sealed class Registration
        {
            public Registration(long id, string procedure, WampRouterSession callee, InternalProcedure handler)
            {
                Id = id;
                Procedure = procedure;
                Callee = callee;
                Handler = handler;
            }

            public long Id { get; }
            public string Procedure { get; }
            public WampRouterSession Callee { get; }
            public InternalProcedure Handler { get; }
        }

        private sealed class Subscription
        {
            public Subscription(long id, string topic, WampRouterSession subscriber)
            {
                Id = id;
                Topic = topic;
                Subscriber = subscriber;
            }

            public long Id { get; }
            public string Topic { get; }
            public WampRouterSession Subscriber { get; }
        }

        private sealed class Unregistration : IDisposable
        {
            private readonly WampRealm _realm;
            private readonly long _id;

            public Unregistration(WampRealm realm, long id)
            {
                _realm = realm;
                _id = id;
            }

            public void Dispose() => _realm.Unregister(null, _id);
        }
    }
}
