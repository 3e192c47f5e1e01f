/*
 * Tests a bus built with WampBusBuilder and routed through a router fixture in the realm
 * "servicebus". A command reaches its subscribed handler, a request gets its handler's answer, and
 * a command whose payload holds an unexpected type is dropped while later commands still arrive.
 * Each test starts its own router, whose token provider accepts only "servicebus", and disposes
 * both bus and router at its end.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Wamp.Tests;
using Xunit;

namespace Pelvazo.ServiceBus.Wamp.Tests;

public class WampBusTests
{
    public class RefreshCube : IBusCommand
    {
        public string Cube { get; set; }
    }

    public class CubeStateRequest : IBusRequest<CubeStateRequest, CubeState>
    {
        public string Cube { get; set; }
    }

    public class Annotate : IBusCommand
    {
        public object Note { get; set; }
    }

    public class CubeState
    {
        public string Cube { get; set; }
        public bool Processed { get; set; }
    }

    /// <summary>
    /// One object serves as both the RefreshCube command handler and the CubeStateRequest
    /// responder. Refreshed completes with the first command handled; because TrySetResult is used,
    /// later commands leave it unchanged.
    /// </summary>
    private sealed class Handlers : IBusCommandHandler<RefreshCube>, IBusRequestHandler<CubeStateRequest, CubeState>
    {
        public readonly TaskCompletionSource<RefreshCube> Refreshed = new TaskCompletionSource<RefreshCube>();

        /// <summary>
        /// Refusing the cube "Ignored" lets the first test check that a command refused by
        /// CanHandle never reaches Handle.
        /// </summary>
        public bool CanHandle(RefreshCube command) => command.Cube != "Ignored";

        public void Handle(RefreshCube command) => Refreshed.TrySetResult(command);

        public IEnumerable<CubeState> Respond(CubeStateRequest request)
        {
            yield return new CubeState { Cube = request.Cube, Processed = true };
        }
    }

    private sealed class NoteHandler : IBusCommandHandler<Annotate>
    {
        public readonly BlockingCollection<object> Notes = new BlockingCollection<object>();

        public bool CanHandle(Annotate command) => true;

        public void Handle(Annotate command) => Notes.Add(command.Note);

        /// <summary>
        /// Waits up to 20 seconds for the next delivered note and returns null on timeout, so a
        /// lost message fails the assertion instead of hanging the test.
        /// </summary>
        public object Next() => Notes.TryTake(out var note, TimeSpan.FromSeconds(20)) ? note : null;
    }

    /// <summary>
    /// Both handling and sending run on the task pool scheduler, so results arrive on other threads
    /// and the tests wait on tasks for them.
    /// </summary>
    private static WampBus CreateBus(RouterFixture router, Handlers handlers) =>
        new WampBusBuilder().BufferUpTo(1000)
            .RouteThrough(router.RouterUri.ToString(), "servicebus", RouterFixture.ConsumerToken)
            .HandleOn(TaskPoolScheduler.Default)
            .SendOn(TaskPoolScheduler.Default)
            .Subscribe<RefreshCube>(handlers)
            .Subscribe<CubeStateRequest, CubeState>(handlers)
            .CreateBus();

    [Fact]
    public async Task A_command_sent_on_the_bus_travels_through_the_router_to_its_handler()
    {
        using var router = new RouterFixture(new RouterFixture.TokenProvider(realm => realm == "servicebus"));
        var handlers = new Handlers();
        using var bus = CreateBus(router, handlers);

        // "Ignored" is sent first, so if it were handled, Refreshed would complete with it and the
        // assertion on "Sales" would fail.
        bus.SendCommand(new RefreshCube { Cube = "Ignored" });
        bus.SendCommand(new RefreshCube { Cube = "Sales" });

        Assert.Equal("Sales", (await handlers.Refreshed.Task.Within()).Cube);
    }

    [Fact]
    public async Task A_request_on_the_bus_is_answered_by_its_handler_through_the_router()
    {
        using var router = new RouterFixture(new RouterFixture.TokenProvider(realm => realm == "servicebus"));
        using var bus = CreateBus(router, new Handlers());

        var state = await bus.Request(new CubeStateRequest { Cube = "Sales" }).Within();

        Assert.Equal("Sales", state.Cube);
        Assert.True(state.Processed);
    }

    [Fact]
    public async Task A_message_holding_a_type_outside_the_suite_is_not_delivered_and_later_messages_still_are()
    {
        using var router = new RouterFixture(new RouterFixture.TokenProvider(realm => realm == "servicebus"));
        var notes = new NoteHandler();
        using var bus = new WampBusBuilder().BufferUpTo(1000)
            .RouteThrough(router.RouterUri.ToString(), "servicebus", RouterFixture.ConsumerToken)
            .HandleOn(TaskPoolScheduler.Default)
            .SendOn(TaskPoolScheduler.Default)
            .Subscribe<Annotate>(notes)
            .CreateBus();

        bus.SendCommand(new Annotate { Note = "first" });
        // Next blocks, so it runs through Task.Run to keep the test asynchronous.
        Assert.Equal("first", await Task.Run(notes.Next));

        // If the ArrayList note were delivered, Next would return it instead of "last". Getting
        // "last" shows it was dropped and that the bus kept delivering afterwards.
        bus.SendCommand(new Annotate { Note = new System.Collections.ArrayList { "middle" } });
        bus.SendCommand(new Annotate { Note = "last" });
        Assert.Equal("last", await Task.Run(notes.Next));
    }
}
