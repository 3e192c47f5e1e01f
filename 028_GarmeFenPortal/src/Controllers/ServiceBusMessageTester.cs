/*
 * Diagnostic step that checks the service bus by a round trip. Run broadcasts a
 * BusMessageTestEvent carrying this machine's name and waits up to 5000 ms for it to come back.
 * BusMessageTestEventListener receives such events and forwards them to OnNext on the registered
 * observer, which ServiceBusMessageTester is registered as. OnNext completes the pending wait only
 * for events from this machine. The shared TaskCompletionSource links the two sides, so Run must
 * replace it before broadcasting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Threading;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controllers
{
    [SingleInstance(As = new[] {typeof (ServiceBusMessageTester), typeof (IBusMessageTestEventObserver)})]
    public class ServiceBusMessageTester : IRouterTestStep, IBusMessageTestEventObserver
    {
        private readonly ILogger _logger;
        private readonly IServiceBus _serviceBus;
        private readonly IServerNameChecker _serverNameChecker;
        private readonly IDelayer _delayer;

        // Replaced at the start of each Run; OnNext completes whichever instance is current at the
        // time.
        private TaskCompletionSource<int> _messageReceived;

        public ServiceBusMessageTester(ILogger logger, IServiceBus serviceBus, IServerNameChecker serverNameChecker, IDelayer delayer)
        {
            _logger = logger;
            _serviceBus = serviceBus;
            _serverNameChecker = serverNameChecker;
            _delayer = delayer;
            _messageReceived = new TaskCompletionSource<int>();
        }

        public string Name => DiagnosticText.Label_ServiceBusMessageTest;

        public string EventType => nameof(ServiceBusMessageTester);

        public async Task<RouterTestStepResult> Run(CancellationToken cancellationToken)
        {
            try
            {
                // Created before Broadcast so that an echo arriving quickly completes this run's
                // source and not the previous one.
                _messageReceived = new TaskCompletionSource<int>();
                _logger.Debug("Sending test service bus message");
                _serviceBus.Broadcast(new BusMessageTestEvent(_serverNameChecker.CurrentMachineName));
                try
                {
                    // TimeoutAfter waits through the injected delayer for 5000 ms and throws
                    // TaskTimedOutException when that time passes first.
                    await _messageReceived.Task.TimeoutAfter(_delayer, 5000);
                }
                catch (TaskTimedOutException)
                {
                    _logger.Debug("Service bus test message not received after timeout");
                    // Rethrown as a general Exception so the outer catch turns it into a failed
                    // result that includes the timeout text.
                    throw new Exception(DiagnosticText.ServiceBusMessageTimeout);
                }

                return new RouterTestStepResult(true, DiagnosticText.ServiceBusMessageTestSuccessful);
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Error Sending test service bus message");
                return new RouterTestStepResult(false,
                    string.Format(DiagnosticText.ServiceBusMessageTestError, e.Message));
            }
        }

        public void OnNext(IBusMessageTestEvent busEvent)
        {
            // Events from other machines are ignored, so on a web farm each server only counts its
            // own broadcast.
            if (_serverNameChecker.MatchesThisMachine(busEvent.MachineName))
            {
                _logger.Debug("Service bus message returned");
                _messageReceived.SetResult(0);
            }
        }
    }

    public class BusMessageTestEvent : IBusMessageTestEvent, IBusEvent
    {
        public BusMessageTestEvent(string machineName)
        {
            MachineName = machineName;
        }

        public string MachineName { get; }
    }

    /// <summary>
    /// Registered as the bus listener for IBusMessageTestEvent; each event it handles is passed
    /// unchanged to the injected observer.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IBusEventListener<IBusMessageTestEvent>) })]
    internal class BusMessageTestEventListener : IBusEventListener<IBusMessageTestEvent>
    {
        private readonly IBusMessageTestEventObserver _licensedChangedListener;

        public BusMessageTestEventListener(IBusMessageTestEventObserver licensedChangedListener)
        {
            _licensedChangedListener = licensedChangedListener;
        }

        public void Handle(IBusMessageTestEvent busEvent)
        {
            _licensedChangedListener.OnNext(busEvent);
        }
    }
}
