/*
 * Decorates a bus builder: every handler subscribed through it is wrapped in the matching logging
 * wrapper before it is passed to the inner builder. The bus it builds is wrapped in a logging bus.
 * All wrappers share one logger and one exception strategy.
 */
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Logging
{
    internal class LoggingServiceBusBuilder : IServiceBusBuilder
    {
        /// <summary>
        /// Receives the wrapped handlers and does the actual subscription and bus creation.
        /// </summary>
        private readonly IServiceBusBuilder _innerBuilder;

        private readonly ILogger _log;
        private readonly ExceptionHandlingStrategy _exceptionHandlingStrategy;

        public LoggingServiceBusBuilder(IServiceBusBuilder innerBuilder,
            ILogger log, ExceptionHandlingStrategy exceptionHandlingStrategy)
        {
            _innerBuilder = innerBuilder;
            _log = log;
            _exceptionHandlingStrategy = exceptionHandlingStrategy;
        }

        public IServiceBusBuilder Subscribe<T>(IBusEventListener<T> eventListener) where T : class, IBusEvent
        {
            _innerBuilder.Subscribe(new LoggingEventListener<T>(_log, _exceptionHandlingStrategy, eventListener));
            // Returns this rather than the inner builder's result, so chained subscriptions keep
            // passing through the wrapper.
            return this;
        }

        public IServiceBusBuilder Subscribe<T>(IBusCommandHandler<T> commandHandler) where T : class, IBusCommand
        {
            _innerBuilder.Subscribe(new LoggingCommandHandler<T>(_log, _exceptionHandlingStrategy, commandHandler));
            return this;
        }

        public IServiceBusBuilder Subscribe<TRequest, TResponse>(
            IBusRequestHandler<TRequest, TResponse> requestHandler)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            _innerBuilder.Subscribe(new LoggingRequestHandler<TRequest, TResponse>(_log, _exceptionHandlingStrategy, requestHandler));
            return this;
        }

        public IServiceBusBuilder Subscribe<TRequest, TResponse>(
            IAsyncBusRequestHandler<TRequest, TResponse> requestHandler)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            _innerBuilder.Subscribe(
                new LoggingAsyncRequestHandler<TRequest, TResponse>(_log, _exceptionHandlingStrategy, requestHandler));
            return this;
        }

        public IServiceBus CreateBus()
        {
            // The inner builder creates the bus first. That bus is then wrapped so that sends and
            // requests are also logged, and disposing the wrapper disposes it.
            return new LoggingServiceBus(_log, _innerBuilder.CreateBus());
        }
    }
}
