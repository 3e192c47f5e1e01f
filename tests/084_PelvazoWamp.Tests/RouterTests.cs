/*
 * Covers the router's authentication, authorization and session control, using in-memory channels
 * on a fresh RouterFixture for each test. One test checks that a gateway session can register a
 * callee a consumer then calls, and that the gateway token is welcomed with the gateway role.
 * Others check refusals: a missing or wrong token, a realm claimed by no provider or by two, and a
 * call-only session trying to register. The last tests close sessions by role and stop the router,
 * watching which sessions end and with what reason or close type.
 */
using System;
using System.Threading.Tasks;
using Pelvazo.DataGateway.Api;
using Pelvazo.Wamp.Authentication;
using WampSharp.V2;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;
using Xunit;

namespace Pelvazo.Wamp.Tests;

public class RouterTests
{
    /// <summary>
    /// Callee stub returning fixed versions, so calls have known answers.
    /// </summary>
    private sealed class Gateway : IVersions
    {
        public Task<string> GetGatewayApiVersion() => Task.FromResult("3.1");
        public Task<string> GetGatewayVersion() => Task.FromResult("7.0.3");
    }

    private static async Task<IWampChannel> Open(IWampChannel channel)
    {
        await channel.Open().Within();
        return channel;
    }

    [Fact]
    public async Task An_in_memory_client_authenticates_and_calls_a_procedure_another_client_registered()
    {
        using var router = new RouterFixture();
        var gateway = router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken);
        string welcomedRole = null;
        // Subscribed before opening so the welcome details, including the role granted to the
        // token, are captured.
        gateway.RealmProxy.Monitor.ConnectionEstablished += (_, e) => welcomedRole = e.WelcomeDetails.AuthenticationRole;
        await Open(gateway);
        await gateway.RealmProxy.Services.RegisterCallee(new Gateway()).Within();

        var consumer = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken));
        var version = await consumer.RealmProxy.Services.GetCalleeProxy<IVersions>().GetGatewayVersion().Within();

        Assert.Equal("7.0.3", version);
        Assert.Equal(AuthenticationRoles.DataGateway, welcomedRole);
    }

    /// <summary>
    /// A client offering no token is refused as unable to authenticate, because TokenProvider
    /// throws for it; a token the authenticator doesn't know is refused as a failed authentication.
    /// </summary>
    [Theory]
    [InlineData(null, WampErrors.CannotAuthenticate)]
    [InlineData("not-a-token", WampErrors.AuthenticationFailed)]
    public async Task A_client_without_a_valid_token_is_refused(string token, string reason)
    {
        using var router = new RouterFixture();
        // CreateChannel without a token gives a client that offers no token authentication.
        var channel = token == null ? router.Router.CreateChannel(router.Realm) : router.Router.CreateChannel(router.Realm, token);

        var refused = await Assert.ThrowsAsync<WampConnectionBrokenException>(() => channel.Open().Within());

        Assert.Equal(reason, refused.Reason);
        Assert.False(channel.RealmProxy.Monitor.IsConnected);
    }

    [Fact]
    public async Task A_realm_claimed_by_no_provider_or_by_two_is_refused()
    {
        // A fresh realm that no fixture made; the providers' predicates ignore the realm anyway.
        var realm = DataGatewayRealm.Create(Guid.NewGuid());
        // One router where no provider claims the realm and one where two do; the test expects
        // both to refuse it the same way.
        using var unclaimed = new RouterFixture(new RouterFixture.TokenProvider(_ => false));
        using var twice = new RouterFixture(new RouterFixture.TokenProvider(_ => true), new RouterFixture.TokenProvider(_ => true));

        foreach (var router in new[] { unclaimed, twice })
        {
            var refused = await Assert.ThrowsAsync<WampConnectionBrokenException>(
                () => router.Router.CreateChannel(realm, RouterFixture.GatewayToken).Open().Within());
            // Zero matching providers and two matching providers both give cannot-authenticate
            // with the message "Invalid realm".
            Assert.Equal(WampErrors.CannotAuthenticate, refused.Reason);
            Assert.Equal("Invalid realm", refused.Details.Message);
        }
    }

    [Fact]
    public async Task A_call_only_session_may_call_but_not_register()
    {
        using var router = new RouterFixture();
        var gateway = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken));
        await gateway.RealmProxy.Services.RegisterCallee(new Gateway()).Within();
        var caller = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.CallerToken));

        // The call-only authorizer lets the caller session reach the registered procedure.
        Assert.Equal("3.1", await caller.RealmProxy.Services.GetCalleeProxy<IVersions>().GetGatewayApiVersion().Within());
        // Registration by the same session is refused as not authorized.
        var denied = await Assert.ThrowsAsync<WampException>(() => caller.RealmProxy.Services.RegisterCallee(new Gateway()).Within());
        Assert.Equal(WampErrors.NotAuthorized, denied.ErrorUri);
    }

    [Fact]
    public async Task Closing_the_sessions_of_a_role_leaves_the_caller_and_other_roles_connected()
    {
        using var router = new RouterFixture();
        var killer = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken));
        var otherConsumer = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken));
        var gateway = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken));
        WampSessionCloseEventArgs closed = null;
        otherConsumer.RealmProxy.Monitor.ConnectionBroken += (_, e) => closed = e;

        // Closes other sessions on the realm that hold the consumer role, passing the given text
        // as the close message; the caller's own session and the gateway's session stay open.
        await new AuthRoleRealmSessionManagementService(AuthenticationRoles.DataGatewayConsumer)
            .CloseOtherSessionsOnRealm(killer.RealmProxy, "Conflicted registrations").Within();

        Assert.False(otherConsumer.RealmProxy.Monitor.IsConnected);
        // The killed session sees the wamp.close.killed reason with the message passed above.
        Assert.Equal("wamp.close.killed", closed?.Reason);
        Assert.Equal("Conflicted registrations", closed?.Details.Message);
        Assert.True(killer.RealmProxy.Monitor.IsConnected);
        Assert.True(gateway.RealmProxy.Monitor.IsConnected);
    }

    [Fact]
    public async Task Stopping_the_router_ends_its_clients_sessions_and_a_router_never_started_refuses_to_stop()
    {
        // Not declared with using because the test disposes it midway and then checks the effect.
        var router = new RouterFixture();
        var gateway = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken));
        var broken = new TaskCompletionSource<SessionCloseType>();
        gateway.RealmProxy.Monitor.ConnectionBroken += (_, e) => broken.TrySetResult(e.CloseType);

        router.Dispose();

        // Disposing the router ends the client's session with goodbye rather than a broken
        // connection.
        Assert.Equal(SessionCloseType.Goodbye, await broken.Task.Within());
        Assert.False(gateway.RealmProxy.Monitor.IsConnected);
        // A router built with null transport and authentication and never started throws on Stop.
        Assert.Throws<InvalidOperationException>(() => new PelvazoWampRouter(null, null).Stop());
    }
}
