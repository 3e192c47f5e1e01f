/*
 * Handles cube-updated bus events by logging the server and database and evicting that pair's
 * throttle entry from the shared cache. A new handler is created for each dependency.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Portal.Helpers;
using Pelvazo.Caching;
using Pelvazo.ServiceBus.Api;
using GarmeFen.Core;
using GarmeFen.Resources.Olap;

namespace GarmeFen.Portal.Caching
{
    [InstancePerDependency]
    public class CubeUpdatedEventHandler : IBusEventListener<ICubeUpdatedEvent>
    {
        private readonly ILogger _logger;
        private readonly ICacheProvider _cache;

        public CubeUpdatedEventHandler(ILogger logger, ICacheProvider cache)
        {
            _logger = logger;
            _cache = cache;
        }

        public void Handle(ICubeUpdatedEvent busEvent)
        {
            _logger.Debug("Cube updated, server: {Server}, database: {Database}", busEvent.Server, busEvent.Database);
            // The key is built from the same server and database pair, so only that database's
            // throttle entry is cleared.
            _cache.Shared.Remove(ThrottledCubeUpdateTimes.ThrottleDatabaseKey(busEvent.Server, busEvent.Database));
        }
    }
}
