/*
 * Gives every WAMP test a router running in process, plus a timeout helper for awaits. Each
 * fixture makes a fresh data gateway realm, builds an OWIN pipeline, starts the router on it and
 * serves the pipeline through TcpOwinHost. In-memory channels come from Router.CreateChannel, and
 * RouterUri addresses the same router over a real WebSocket. Authentication maps three fixed
 * tokens to the gateway, consumer and call-only roles.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Owin.Builder;
using Pelvazo.DataGateway.Api;
using Pelvazo.Wamp.Authentication;
using Pelvazo.Wamp.Owin;

namespace Pelvazo.Wamp.Tests;

/// <summary>
/// A router as the portal starts it: the OWIN WebSocket transport mapped at /wamp of a pipeline served on
/// a loopback port, and token authentication for one data gateway realm.
/// </summary>
public sealed class RouterFixture : IDisposable
{
    public const string GatewayToken = "gateway-token";
    public const string ConsumerToken = "consumer-token";
    public const string CallerToken = "caller-token";

    /// <summary>
    /// With no providers given, one TokenProvider claiming only this fixture's realm is used; tests
    /// pass their own providers to check how realms are claimed.
    /// </summary>
    public RouterFixture(params ISessionAuthenticatorProvider[] providers)
    {
        // A new GUID per fixture keeps realms apart across tests.
        Realm = DataGatewayRealm.Create(Guid.NewGuid());
        if (providers.Length == 0)
            providers = new ISessionAuthenticatorProvider[] { new TokenProvider(r => r == Realm) };

        var app = new AppBuilder();
        var transportProvider = new OwinWebSocketTransportProvider();
        // Configured before app.Build below, so the built pipeline includes the /wamp mapping.
        transportProvider.Configure(app, "/wamp");
        Router = new PelvazoWampRouter(transportProvider, new RouterAuthenticationFactory(providers));
        Router.Start();
        // Build is asked for the OWIN application delegate the host calls once per request.
        Host = new TcpOwinHost((Func<IDictionary<string, object>, Task>)app.Build(typeof(Func<IDictionary<string, object>, Task>)));
    }

    public string Realm { get; }
    public PelvazoWampRouter Router { get; }
    public TcpOwinHost Host { get; }
    public Uri RouterUri => new Uri($"ws://127.0.0.1:{Host.Port}/wamp");

    public void Dispose()
    {
        // The router is disposed before the host that serves its transport.
        Router.Dispose();
        Host.Dispose();
    }

    /// <summary>
    /// Claims the realms the predicate accepts; like the portal's providers it wants a token, and it
    /// knows the gateway, consumer and call-only tokens.
    /// </summary>
    public sealed class TokenProvider : ISessionAuthenticatorProvider
    {
        private readonly Func<string, bool> _supportsRealm;

        public TokenProvider(Func<string, bool> supportsRealm)
        {
            _supportsRealm = supportsRealm;
        }

        public bool SupportsRealm(string realm) => _supportsRealm(realm);

        /// <summary>
        /// A client that offers no token is refused outright; any other gets an authenticator that
        /// accepts any of the three tokens, each with its own authorizer and role.
        /// </summary>
        public ISessionAuthenticator Create(IClientDetails client)
        {
            if (!client.SupportsTokenAuthentication)
                throw new AuthenticationException("No authentication token provided");

            return new MultipleTokenAuthenticator(new List<AuthenticationDetails>
            {
                new(GatewayToken, new PermissiveAuthorizer(), AuthenticationRoles.DataGateway),
                new(ConsumerToken, new PermissiveAuthorizer(), AuthenticationRoles.DataGatewayConsumer),
                new(CallerToken, new CallOnlyAuthorizer(), AuthenticationRoles.LoggingCaller)
            });
        }
    }
}

public static class TaskTimeout
{
    /// <summary>
    /// Waits within the bound and then awaits the task again for its result, which is by then
    /// already complete.
    /// </summary>
    public static async Task<T> Within<T>(this Task<T> task, int seconds = 20)
    {
        await Within((Task)task, seconds).ConfigureAwait(false);
        return await task.ConfigureAwait(false);
    }

    public static async Task Within(this Task task, int seconds = 20)
    {
        // WhenAny returns whichever task finished first. If the delay won, the task is left
        // running and a TimeoutException is thrown; with the default 20 seconds, a handshake that
        // never answers fails the test after 20 s.
        if (await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(seconds))).ConfigureAwait(false) != task)
            throw new TimeoutException("The operation did not finish in " + seconds + " seconds");
        // Awaiting the finished task rethrows its own exception, so callers see the original
        // failure rather than a wrapper.
        await task.ConfigureAwait(false);
    }
}
