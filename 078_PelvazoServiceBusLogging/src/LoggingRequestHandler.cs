/*
 * Wraps a synchronous request handler so that its responses are logged at debug level. Exceptions
 * are logged as errors and then rethrown or swallowed as the chosen strategy says, with an empty
 * result returned when swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Logging
{
    internal partial class LoggingRequestHandler<TRequest, TResponse> : LoggingMessageHandler<TRequest>,
        IBusRequestHandler<TRequest, TResponse>
        where TRequest : class, IBusRequest<TRequest, TResponse>
        where TResponse : class
    {
        private readonly ExceptionHandlingStrategy _exceptionHandlingStrategy;
        private readonly IBusRequestHandler<TRequest, TResponse> _innerHandler;

        public LoggingRequestHandler(ILogger log, ExceptionHandlingStrategy exceptionHandlingStrategy,
            IBusRequestHandler<TRequest, TResponse> innerHandler) : base(log, innerHandler)
        {
            _exceptionHandlingStrategy = exceptionHandlingStrategy;
            _innerHandler = innerHandler;
        }

        public IEnumerable<TResponse> Respond(TRequest request)
        {
            try
            {
                // ToList runs the inner enumeration inside the try, so exceptions raised lazily
                // while iterating are caught here, and the logged list is the same one that is
                // returned.
                var responses = _innerHandler.Respond(request).ToList();
                Log(request, "{HandlerType} responded to {MessageType} request with {@Response}", HandlerType,
                    MessageType, responses);
                return responses;
            }
            catch (Exception ex)
            {
                LogError(ex, request, "Error handling {MessageType} request with {HandlerType}", MessageType,
                    HandlerType);
                if (_exceptionHandlingStrategy == ExceptionHandlingStrategy.Rethrow) throw;
            }

            return Array.Empty<TResponse>();
        }
    }
}
