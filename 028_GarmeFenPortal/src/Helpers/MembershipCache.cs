/*
 * Invalidates the membership entry in the shared cache through the service bus. Clear only
 * broadcasts a membership changed event and removes nothing itself. Handle, registered as the bus
 * listener, is what removes the Active Directory cache key.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Caching;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers;

public interface IMembershipCache
{
    void Clear();
}

[SingleInstance(As = [typeof(IBusEventListener<IMembershipChangedEvent>), typeof(IMembershipCache)])]
public class MembershipCache : IBusEventListener<IMembershipChangedEvent>, IMembershipCache
{
    private readonly IServiceBus _serviceBus;
    private readonly ICacheProvider _cache;

    public MembershipCache(IServiceBus serviceBus, ICacheProvider cache)
    {
        _serviceBus = serviceBus;
        _cache = cache;
    }

    public void Clear()
    {
        _serviceBus.Broadcast(new MembershipChangedEvent());
    }
    
    public void Handle(IMembershipChangedEvent busEvent)
    {
        _cache.Shared.Remove(CacheDependencies.ActiveDirectoryKey);
    }
}
