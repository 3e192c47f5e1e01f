/*
 * Wraps an event listener so that each event is logged before the inner listener runs. An
 * exception the listener throws is logged as an error, then rethrown or swallowed as the chosen
 * strategy says.
 */
using System;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Logging
{
    internal partial class LoggingEventListener<T> : LoggingMessageHandler<T>, IBusEventListener<T>
        where T : class, IBusEvent
    {
        private readonly ExceptionHandlingStrategy _exceptionHandlingStrategy;
        private readonly IBusEventListener<T> _innerHandler;

        public LoggingEventListener(ILogger log, ExceptionHandlingStrategy exceptionHandlingStrategy,
            IBusEventListener<T> innerHandler) : base(log, innerHandler)
        {
            _exceptionHandlingStrategy = exceptionHandlingStrategy;
            _innerHandler = innerHandler;
        }

        public void Handle(T busEvent)
        {
            try
            {
                Log(busEvent, "Handling {MessageType} event with {HandlerType}", MessageType, HandlerType);
                _innerHandler.Handle(busEvent);
            }
            catch (Exception ex)
            {
                LogError(ex, busEvent, "Error handling {MessageType} event with {HandlerType}", MessageType,
                    HandlerType);
                // Under Swallow the method returns normally, so callers see the event as handled
                // even though the inner listener failed.
                if (_exceptionHandlingStrategy == ExceptionHandlingStrategy.Rethrow) throw;
            }
        }
    }
}
