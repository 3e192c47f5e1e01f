/*
 * Checks, for every container builder the attributed-registration tests supply, that a command
 * sent on a reactive bus built from that container reaches its handler exactly once. Both
 * schedulers are immediate, so sending and handling finish inside SendCommand and the assertion
 * can run at once.
 */
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Autofac.AttributeExtensions;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
using Xunit;

namespace Pelvazo.DependencyInjection.Tests
{
    public class PingCommand : IBusCommand
    {
    }

    /// <summary>
    /// Registered as a single instance, so the handler the bus calls is the same object the test
    /// later resolves to read Handled.
    /// </summary>
    [SingleInstance]
    public class PingHandler : IBusCommandHandler<PingCommand>
    {
        public List<PingCommand> Handled { get; } = new();

        public bool CanHandle(PingCommand command) => true;

        public void Handle(PingCommand command) => Handled.Add(command);
    }

    public class ServiceBusTests
    {
        [Theory]
        [MemberData(nameof(AttributedRegistrationTests.Builders), MemberType = typeof(AttributedRegistrationTests))]
        public void A_command_sent_on_the_bus_reaches_its_handler_once(string kind)
        {
            using var container = AttributedRegistrationTests.Create(kind).Build();
            using var bus = new ObservableBusBuilder()
                .HandleOn(ImmediateScheduler.Instance)
                .SendOn(ImmediateScheduler.Instance)
                .SubscribeAll(container)
                .CreateBus();
            // Loopback: what the bus sends comes back in as received.
            using var loop = bus.Subscribe(bus);

            var command = new PingCommand();
            bus.SendCommand(command);

            // Assert.Single fails whether the command arrived twice or not at all.
            Assert.Same(command, Assert.Single(container.Resolve<PingHandler>().Handled));
        }
    }
}
