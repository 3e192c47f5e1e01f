/*
 * Asks the lifetime scope to subscribe its registered handlers to the bus builder, then returns
 * that builder for chaining.
 */
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.DependencyInjection
{
    public static class ServiceBusBuilderExtensions
    {
        public static T SubscribeAll<T>(this T builder, ILifetimeScope scope)
            where T : IServiceBusBuilder
        {
            scope.SubscribeToServiceBus(builder);

            return builder;
        }
    }
}
