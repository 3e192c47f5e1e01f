/*
 * Wraps a command handler so that rejections and each handling attempt are logged. Exceptions from
 * either the capability check or the handling are logged as errors, then rethrown or swallowed as
 * the chosen strategy says.
 */
using System;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Logging
{
    internal partial class LoggingCommandHandler<T> : LoggingMessageHandler<T>, IBusCommandHandler<T>
        where T : IBusCommand
    {
        private readonly ExceptionHandlingStrategy _exceptionHandlingStrategy;
        private readonly IBusCommandHandler<T> _innerHandler;

        public LoggingCommandHandler(ILogger log, ExceptionHandlingStrategy exceptionHandlingStrategy,
            IBusCommandHandler<T> innerHandler) : base(log, innerHandler)
        {
            _exceptionHandlingStrategy = exceptionHandlingStrategy;
            _innerHandler = innerHandler;
        }

        public bool CanHandle(T command)
        {
            try
            {
                var canHandle = _innerHandler.CanHandle(command);
                // Only a rejection is logged here; an accepted check stays silent and leaves the
                // Handle entry to record the work.
                if (!canHandle) Log(command, "{MessageType} command rejected by {HandlerType}", MessageType, HandlerType);
                return canHandle;
            }
            catch (Exception ex)
            {
                LogError(ex, command, "Error checking {HandlerType} can handle {MessageType} command", HandlerType,
                    MessageType);
                if (_exceptionHandlingStrategy == ExceptionHandlingStrategy.Rethrow) throw;
            }

            // Reached only under Swallow after an exception, so a failing check reports the
            // command as not handleable.
            return false;
        }

        public void Handle(T command)
        {
            try
            {
                // Logged before delegating, so the entry exists even when the inner handler
                // throws.
                Log(command, "Handling {MessageType} command with {HandlerType}", MessageType, HandlerType);
                _innerHandler.Handle(command);
            }
            catch (Exception ex)
            {
                LogError(ex, command, "Error handling {MessageType} command with {HandlerType}", MessageType,
                    HandlerType);
                if (_exceptionHandlingStrategy == ExceptionHandlingStrategy.Rethrow) throw;
            }
        }
    }
}
