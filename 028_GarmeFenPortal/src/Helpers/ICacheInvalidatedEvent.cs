/*
 * Bus event reporting that one cache area has been invalidated.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers
{
    public interface ICacheInvalidatedEvent : IBusEvent
    {
        CacheArea CacheArea { get; }
    }
}
