/*
 * Service-bus event naming the CacheArea to clear, set only during initialization.
 */
using GarmeFen.Core;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers
{
    internal class CacheInvalidatedEvent : ICacheInvalidatedEvent, IBusEvent
    {
        public CacheArea CacheArea { get; init; }
    }
}
