/*
 * Checks how callee failures travel back to callers. The callee runs its work through a
 * serializing exception handler, and the caller's deserializing handler turns the WAMP error it
 * receives into an exception again. The first test follows a two-level exception through the
 * router and inspects the rebuilt chain's types, messages and properties. The second test calls a
 * procedure nobody registered and checks the error URI, arguments and message format of the
 * resulting verbose exception.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataGateway.Api;
using Pelvazo.Wamp.Tests;
using WampSharp.V2.Core.Contracts;
using Xunit;

namespace Pelvazo.Wamp.Tests083;

public class ExceptionHandlerTests
{
    /// <summary>
    /// The test expects Attempt to arrive in the rebuilt chain's properties as the text "3", while
    /// the plain ArgumentException arrives with no properties.
    /// </summary>
    [SerializableProperties]
    public class GatewayBusyException : Exception
    {
        public GatewayBusyException(string message, int attempt, Exception inner) : base(message, inner)
        {
            Attempt = attempt;
        }

        public int Attempt { get; }
    }

    /// <summary>A gateway whose calls fail inside the exception handler the callee side wraps them in.</summary>
    private sealed class FailingVersions : IVersions
    {
        private readonly ISerializingExceptionHandler _handler = new SerializingExceptionHandler();

        /// <summary>
        /// Always fails with GatewayBusyException over ArgumentException, which the handler turns
        /// into the WAMP error the caller receives.
        /// </summary>
        public Task<string> GetGatewayVersion() => _handler.SerializeExceptions<string>(
            _ => Task.FromException<string>(new GatewayBusyException("Gateway busy", 3, new ArgumentException("Queue full"))),
            CancellationToken.None);

        /// <summary>
        /// Never called by these tests.
        /// </summary>
        public Task<string> GetGatewayApiVersion() => throw new NotSupportedException();
    }

    [Fact]
    public async Task A_failure_in_a_callee_reaches_the_caller_as_the_remote_exception_chain()
    {
        using var router = new RouterFixture();
        var gateway = router.Router.CreateChannel(router.Realm, RouterFixture.GatewayToken);
        await gateway.Open().Within();
        await gateway.RealmProxy.Services.RegisterCallee(new FailingVersions()).Within();
        var consumer = router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken);
        await consumer.Open().Within();
        var versions = consumer.RealmProxy.Services.GetCalleeProxy<IVersions>();

        // The caller-side handler rebuilds the remote failure as a PelvazoWampException whose
        // inner exceptions list the chain outermost first.
        var failure = await Assert.ThrowsAsync<PelvazoWampException>(() =>
            new DeserializingExceptionHandler().HandleWampCall(_ => versions.GetGatewayVersion(), CancellationToken.None).Within());

        var chain = failure.GetInnerExceptions().ToList();
        Assert.Equal(new[] { typeof(GatewayBusyException).FullName, typeof(ArgumentException).FullName }, chain.Select(e => e.OriginalTypeFullName));
        Assert.Equal(new[] { "Gateway busy", "Queue full" }, chain.Select(e => e.OriginalMessage));
        Assert.Equal("3", chain[0].Properties["Attempt"]);
        // The ArgumentException carries no serialized properties, so its entry is empty.
        Assert.Empty(chain[1].Properties);
        Assert.Contains(typeof(GatewayBusyException).FullName, failure.Message);
    }

    [Fact]
    public async Task A_call_nobody_answers_fails_with_a_verbose_exception_naming_the_error()
    {
        using var router = new RouterFixture();
        var consumer = router.Router.CreateChannel(router.Realm, RouterFixture.ConsumerToken);
        await consumer.Open().Within();
        var versions = consumer.RealmProxy.Services.GetCalleeProxy<IVersions>();

        // With no callee registered, the router answers no-such-procedure, which the handler
        // surfaces as a VerboseWampException keeping the WampException as its inner exception.
        var failure = await Assert.ThrowsAsync<VerboseWampException>(() =>
            new DeserializingExceptionHandler().HandleWampCall(_ => versions.GetGatewayVersion(), CancellationToken.None).Within());

        Assert.Equal(WampErrors.NoSuchProcedure, failure.ErrorUri);
        // The error's arguments come back as strings, which the message can then carry.
        Assert.All(failure.Args, a => Assert.IsType<string>(a));
        Assert.StartsWith("Wamp Exception " + WampErrors.NoSuchProcedure + ": ", failure.Message);
        Assert.IsType<WampException>(failure.InnerException);
    }
}
