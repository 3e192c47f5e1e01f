/*
 * Wraps an asynchronous request handler so that each response it emits is logged at debug level.
 * Exceptions thrown while calling the handler are logged as errors and then rethrown or swallowed,
 * as the chosen strategy says. The base class supplies the handler and message names and the log
 * calls.
 */
using System;
using System.Reactive.Linq;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Logging
{
    internal partial class LoggingAsyncRequestHandler<TRequest, TResponse> : LoggingMessageHandler<TRequest>,
        IAsyncBusRequestHandler<TRequest, TResponse>
        where TRequest : class, IBusRequest<TRequest, TResponse>
        where TResponse : class
    {
        private readonly ExceptionHandlingStrategy _exceptionHandlingStrategy;
        private readonly IAsyncBusRequestHandler<TRequest, TResponse> _innerHandler;

        public LoggingAsyncRequestHandler(ILogger log, ExceptionHandlingStrategy exceptionHandlingStrategy,
            IAsyncBusRequestHandler<TRequest, TResponse> innerHandler) : base(log, innerHandler)
        {
            _exceptionHandlingStrategy = exceptionHandlingStrategy;
            _innerHandler = innerHandler;
        }

        public IObservable<TResponse> Respond(TRequest request)
        {
            try
            {
                // Do logs each response as the observable emits it, so nothing is logged until
                // someone subscribes. The catch covers only exceptions thrown while the inner
                // Respond builds the observable.
                return _innerHandler.Respond(request)
                    .Do(response => Log(request, "{HandlerType} responded to {MessageType} request with {@Response}",
                        HandlerType, MessageType, response));
            }
            catch (Exception ex)
            {
                LogError(ex, request, "Error handling {MessageType} request with {HandlerType}",
                    MessageType, HandlerType);
                if (_exceptionHandlingStrategy == ExceptionHandlingStrategy.Rethrow) throw;
            }

            return Observable.Empty<TResponse>();
        }
    }
}
