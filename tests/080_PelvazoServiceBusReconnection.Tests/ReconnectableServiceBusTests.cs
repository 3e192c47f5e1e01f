/*
 * Tests ReconnectableServiceBus, which holds commands and requests while no inner bus is connected
 * and passes them on when Reconnect supplies one. Queued commands are delivered in order ahead of
 * later ones. A request left unanswered when its bus is replaced is cancelled. A request still
 * pending when the unconnected bus is disposed completes with null.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
using Xunit;

namespace Pelvazo.ServiceBus.Reconnection.Tests
{
    public class ReconnectableServiceBusTests
    {
        private class Note : IBusCommand
        {
            public Note(int number) => Number = number;

            public int Number { get; }
        }

        private class Question : IBusRequest<Question, string>
        {
        }

        private class NoteTaker : IBusCommandHandler<Note>
        {
            public List<int> Taken { get; } = new();

            public bool CanHandle(Note command) => true;

            public void Handle(Note command) => Taken.Add(command.Number);
        }

        /// <summary>A bus that hands what it sends back to its own handlers.</summary>
        private static IServiceBus LoopbackBus(ObservableBusBuilder builder)
        {
            // Immediate schedulers keep delivery synchronous, so results can be asserted right
            // after each send.
            var bus = builder.HandleOn(ImmediateScheduler.Instance).SendOn(ImmediateScheduler.Instance).CreateBus();
            bus.Subscribe(bus);
            return bus;
        }

        [Fact]
        public void Commands_sent_while_disconnected_reach_the_next_bus_in_order()
        {
            var noteTaker = new NoteTaker();
            using var bus = new ReconnectableServiceBus(ImmediateScheduler.Instance);

            bus.SendCommand(new Note(1));
            bus.SendCommand(new Note(2));
            Assert.Empty(noteTaker.Taken);

            // Notes 1 and 2, queued while disconnected, are delivered when the factory's bus
            // arrives, before note 3, which is sent afterwards.
            bus.Reconnect(() => LoopbackBus(new ObservableBusBuilder().Subscribe(noteTaker)));
            bus.SendCommand(new Note(3));

            Assert.Equal(new[] { 1, 2, 3 }, noteTaker.Taken);
        }

        [Fact]
        public async Task A_queued_request_is_cancelled_when_its_bus_goes_away_unanswered()
        {
            using var bus = new ReconnectableServiceBus(ImmediateScheduler.Instance);
            var answer = bus.Request(new Question());

            // Nobody on this bus answers, and the next reconnection disposes it.
            bus.Reconnect(() => LoopbackBus(new ObservableBusBuilder()));
            bus.Reconnect(() => null);

            // WhenAny with a ten-second delay bounds the wait, so a task that never completes
            // fails the test instead of hanging it.
            Assert.Same(answer, await Task.WhenAny(answer, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.True(answer.IsCanceled);
        }

        [Fact]
        public async Task A_queued_request_completes_empty_when_the_bus_is_disposed_unconnected()
        {
            // There is no using block here because disposal is the step under test.
            var bus = new ReconnectableServiceBus(ImmediateScheduler.Instance);
            var answer = bus.Request(new Question());

            bus.Dispose();

            Assert.Same(answer, await Task.WhenAny(answer, Task.Delay(TimeSpan.FromSeconds(10))));
            // Disposing while unconnected ends the request with a null answer rather than a
            // cancellation.
            Assert.Null(await answer);
        }
    }
}
