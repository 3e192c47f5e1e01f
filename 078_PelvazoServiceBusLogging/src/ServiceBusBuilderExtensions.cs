/*
 * Wraps a builder so that handlers subscribed afterwards through the returned builder, and the bus
 * it creates, get logging.
 */
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Logging
{
    public static class ServiceBusBuilderExtensions
    {
        public static IServiceBusBuilder WithLogging(this IServiceBusBuilder innerBuilder, ILogger log,
            ExceptionHandlingStrategy exceptionHandlingStrategy)
        {
            return new LoggingServiceBusBuilder(innerBuilder, log, exceptionHandlingStrategy);
        }
    }
}
