/*
 * Tests the logging layer of the observable service bus. When a command handler throws, the error
 * is logged with the failing command attached as a "Message" context property.
 * ExceptionHandlingStrategy then decides whether the send returns normally or rethrows. A stub
 * logger records each error, and a helper builds a synchronous bus that delivers its own commands
 * to the wrapped handler.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
using Xunit;

namespace Pelvazo.ServiceBus.Logging.Tests
{
    public class LoggingServiceBusTests
    {
        private class Order : IBusCommand
        {
        }

        /// <summary>
        /// It counts calls before throwing, so the test can tell the handler ran even when its
        /// exception is swallowed.
        /// </summary>
        private class FailingHandler : IBusCommandHandler<Order>
        {
            public int Calls { get; private set; }

            public bool CanHandle(Order command) => true;

            public void Handle(Order command)
            {
                Calls++;
                throw new InvalidOperationException("out of stock");
            }
        }

        /// <summary>Keeps the errors written, with the message each was written for.</summary>
        private class ErrorLog : ILogger
        {
            /// <summary>
            /// This list is shared by every logger derived through ForContext, so errors logged on
            /// a derived logger appear in the root logger's Errors.
            /// </summary>
            private readonly List<(Exception, object)> _errors;
            private readonly object _message;

            public ErrorLog() : this(new List<(Exception, object)>(), null)
            {
            }

            private ErrorLog(List<(Exception, object)> errors, object message)
            {
                _errors = errors;
                _message = message;
            }

            public IReadOnlyList<(Exception Exception, object Message)> Errors => _errors;

            /// <summary>
            /// Only the "Message" property is tracked: it yields a new logger that shares the list
            /// and carries the value. Any other property returns this logger unchanged.
            /// </summary>
            public ILogger ForContext(string propertyName, object value, bool destructureObjects = false) =>
                propertyName == "Message" ? new ErrorLog(_errors, value) : this;

            /// <summary>
            /// Only this Error overload records anything; every other method is a no-op.
            /// </summary>
            public void Error(Exception exception, string messageTemplate, params object[] propertyValues) => _errors.Add((exception, _message));

            public void Verbose(string messageTemplate, params object[] propertyValues) { }
            public void Verbose(Exception exception, string messageTemplate, params object[] propertyValues) { }
            public void Debug(string messageTemplate, params object[] propertyValues) { }
            public void Debug(Exception exception, string messageTemplate, params object[] propertyValues) { }
            public void Information(string messageTemplate, params object[] propertyValues) { }
            public void Information(Exception exception, string messageTemplate, params object[] propertyValues) { }
            public void Warning(string messageTemplate, params object[] propertyValues) { }
            public void Warning(Exception exception, string messageTemplate, params object[] propertyValues) { }
            public void Error(string messageTemplate, params object[] propertyValues) { }
            public void Fatal(string messageTemplate, params object[] propertyValues) { }
            public void Fatal(Exception exception, string messageTemplate, params object[] propertyValues) { }
        }

        private static (ObservableBus bus, FailingHandler handler, ErrorLog log) LoggedBus(ExceptionHandlingStrategy strategy)
        {
            var handler = new FailingHandler();
            var log = new ErrorLog();
            // Immediate schedulers make handling and sending synchronous, so a handler exception
            // surfaces inside SendCommand and delivery has finished before the assertions run.
            var builder = new ObservableBusBuilder().HandleOn(ImmediateScheduler.Instance).SendOn(ImmediateScheduler.Instance);
            builder.WithLogging(log, strategy).Subscribe(handler);
            var bus = builder.CreateBus();
            // Subscribing the bus to itself routes what it sends back to its own handlers.
            bus.Subscribe(bus);
            return (bus, handler, log);
        }

        [Fact]
        public void A_failing_handler_is_logged_and_swallowed_or_passed_on_as_the_strategy_says()
        {
            var (swallowing, swallowingHandler, swallowLog) = LoggedBus(ExceptionHandlingStrategy.Swallow);
            var first = new Order();
            swallowing.SendCommand(first);
            swallowing.SendCommand(new Order());

            Assert.Equal(2, swallowingHandler.Calls);
            Assert.Equal(2, swallowLog.Errors.Count);
            Assert.Equal("out of stock", swallowLog.Errors[0].Exception.Message);
            // The message attached to the first error is the exact command instance that failed.
            Assert.Same(first, swallowLog.Errors[0].Message);

            var (rethrowing, _, rethrowLog) = LoggedBus(ExceptionHandlingStrategy.Rethrow);
            Assert.Throws<InvalidOperationException>(() => rethrowing.SendCommand(new Order()));
            // Rethrow still logs the error once before passing the exception on.
            Assert.Single(rethrowLog.Errors);
        }
    }
}
