/*
 * Exercises channel lifetime against an in-process router: opening that fails, disposing that ends
 * the session with goodbye, and reconnecting channels that bring their registrations back. Each
 * test builds its own RouterFixture, so realms and sessions never carry over between tests.
 * Channels are opened either through the disposable channel factory or inside the reconnecting
 * channel wrapper. Every awaited step goes through Within, so a handshake that never answers fails
 * the test instead of stalling the run. The Versions stub's version string lets a test tell which
 * of two registered gateways answered a call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelvazo.DataGateway.Api;
using Pelvazo.Utilities;
using Pelvazo.Wamp.Tests;
using Serilog.Core;
using WampSharp.V2;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2.MetaApi;
using Xunit;

namespace Pelvazo.Wamp.Tests083;

public class ChannelTests
{
    /// <summary>
    /// Callee stub whose gateway version is set per instance while the API version is fixed, so a
    /// call's answer identifies the registration behind it.
    /// </summary>
    private sealed class Versions : IVersions
    {
        private readonly string _version;

        public Versions(string version)
        {
            _version = version;
        }

        public Task<string> GetGatewayVersion() => Task.FromResult(_version);
        public Task<string> GetGatewayApiVersion() => Task.FromResult("3.1");
    }

    private static readonly IDelayer Delayer = new Delayer();

    /// <summary>
    /// Opens the channel within the 20-second bound and returns it, so a test can open and assign
    /// in one expression; a failed open propagates as thrown.
    /// </summary>
    private static async Task<IWampChannel> Open(IWampChannel channel)
    {
        await channel.Open().Within();
        return channel;
    }

    [Fact]
    public async Task Opening_fails_as_a_connection_error_when_refused_and_as_a_timeout_when_the_router_stays_silent()
    {
        using var router = new RouterFixture();
        var factory = new DisposableChannelFactory(Delayer, Logger.None);
        // Port 0 lets the OS choose a free port. The listener is started but never accepted from,
        // so connecting succeeds at the TCP level while no WebSocket handshake ever answers.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            // A wrong token makes the router refuse the session. The factory reports this as a
            // connection error whose inner exception is the client library's broken-connection
            // exception.
            var refused = await Assert.ThrowsAsync<ChannelConnectionException>(() =>
                factory.OpenChannel(router.Router.CreateChannel(router.Realm, "not-a-token"), TimeSpan.FromSeconds(10), CancellationToken.None).Within());
            Assert.IsType<WampConnectionBrokenException>(refused.InnerException);

            var unanswered = new ChannelFactory().CreateJsonChannel(new Uri($"ws://127.0.0.1:{((IPEndPoint)silent.LocalEndpoint).Port}/wamp"),
                router.Realm, RouterFixture.ConsumerToken, JsonSerializer.CreateDefault());
            // With a 1-second open timeout against the silent listener, the factory gives up and
            // throws its timeout exception well inside Within's 20 seconds.
            await Assert.ThrowsAsync<ChannelConnectionTimeoutException>(() =>
                factory.OpenChannel(unanswered, TimeSpan.FromSeconds(1), CancellationToken.None).Within());
        }
        finally
        {
            // Stopping in finally frees the port even when an assertion above fails.
            silent.Stop();
        }
    }

    [Fact]
    public async Task Disposing_an_opened_channel_says_goodbye_and_its_registrations_go_with_it()
    {
        using var router = new RouterFixture();
        var channel = await new DisposableChannelFactory(Delayer, Logger.None)
            .OpenChannel(router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken), TimeSpan.FromSeconds(10), CancellationToken.None).Within();
        await channel.RealmProxy.Services.RegisterCallee(new Versions("7.0.3")).Within();
        var consumer = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken));
        // Subscribed before disposal so the close type of the gateway's own session is captured
        // when it ends.
        SessionCloseType? closed = null;
        channel.RealmProxy.Monitor.ConnectionBroken += (_, e) => closed = e.CloseType;

        await channel.DisposeAsync();

        // Goodbye, rather than another close type, shows that disposal closed the session itself
        // instead of dropping the connection.
        Assert.Equal(SessionCloseType.Goodbye, closed);
        // With the gateway's session gone, the router no longer holds its registration, so the
        // consumer's call finds no such procedure.
        var unanswered = await Assert.ThrowsAsync<WampException>(() => consumer.RealmProxy.Services.GetCalleeProxy<IVersions>().GetGatewayVersion().Within());
        Assert.Equal(WampErrors.NoSuchProcedure, unanswered.ErrorUri);
    }

    /// <summary>
    /// Wraps a channel so it retries every 100 ms up to the GiveUpAfter limit of 100. It restarts
    /// through ChannelRestartStrategy and is given the realm session management service that the
    /// procedures-taken test relies on.
    /// </summary>
    private static ReconnectingChannel Reconnecting(IWampChannel channel) =>
        new(channel, Logger.None, Configure.Retry.Delay(TimeSpan.FromMilliseconds(100), Delayer).GiveUpAfter(100),
            new ChannelRestartStrategy(), new RealmSessionManagementService(), Delayer);

    [Fact]
    public async Task A_reconnecting_channel_registers_its_callees_again_after_its_session_was_killed()
    {
        using var router = new RouterFixture();
        await using var gateway = Reconnecting(router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken));
        var connections = 0;
        var reconnected = new TaskCompletionSource<bool>();
        // The first connection comes from Start, so a count of 2 means the channel came back after
        // the kill. Interlocked keeps the count right if notifications arrive on different
        // threads, and TrySetResult ignores any later ones.
        using var _ = gateway.Connections.Subscribe(__ => { if (Interlocked.Increment(ref connections) == 2) reconnected.TrySetResult(true); });
        // Registrations are passed as a function of the realm proxy rather than as finished tasks,
        // which lets the channel repeat them on a new session.
        await gateway.Start(realm => new[] { realm.Services.RegisterCallee(new Versions("7.0.3")) }).Within();
        var consumer = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken));
        var versions = consumer.RealmProxy.Services.GetCalleeProxy<IVersions>();
        Assert.Equal("7.0.3", await versions.GetGatewayVersion().Within());

        // Kills sessions on the realm through the WAMP meta API with reason wamp.close.killed. The
        // consumer keeps using its proxy afterwards, so its own session outlives the kill while
        // the gateway's is ended and must reconnect.
        await consumer.RealmProxy.GetManagementServiceProxy().KillAllAsync("wamp.close.killed", "Test").Within();
        await reconnected.Task.Within();

        Assert.True(gateway.RealmProxy.Monitor.IsConnected);
        // The same proxy now reaches the registration made on the reconnected session.
        Assert.Equal("7.0.3", await versions.GetGatewayVersion().Within());
    }

    [Fact]
    public async Task A_reconnecting_channel_that_finds_its_procedures_taken_ends_the_other_sessions_and_registers()
    {
        using var router = new RouterFixture();
        var stale = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken));
        // An earlier gateway session holds the procedures, answering 6.9.0, before the
        // reconnecting gateway starts.
        await stale.RealmProxy.Services.RegisterCallee(new Versions("6.9.0")).Within();
        await using var gateway = Reconnecting(router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken));

        await gateway.Start(realm => new[] { realm.Services.RegisterCallee(new Versions("7.0.3")) }).Within();

        // Start succeeded only after the stale session was ended, so it is no longer connected.
        Assert.False(stale.RealmProxy.Monitor.IsConnected);
        var consumer = await Open(router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken));
        // 7.0.3 shows the new gateway's registration answers, not the stale one.
        Assert.Equal("7.0.3", await consumer.RealmProxy.Services.GetCalleeProxy<IVersions>().GetGatewayVersion().Within());
    }
}
