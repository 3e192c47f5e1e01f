/*
 * Registered as one shared instance, it wraps each client object builder in a
 * CachingClientObjectRegistrationScript and passes the injected cache provider and logger to every
 * script.
 */
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core.ScriptLoaders
{
    [SingleInstance(As = new[] { typeof(ICachingClientObjectScriptFactory) })]
    public class CachingClientObjectScriptFactory : ICachingClientObjectScriptFactory
    {
        private readonly ICacheProvider _cache;
        private readonly ILogger _logger;

        public CachingClientObjectScriptFactory(ICacheProvider cache, ILogger logger)
        {
            _cache = cache;
            _logger = logger;
        }

        // Each call builds a new script, and this class reuses none between calls.
        public IScript CreateScript(IClientObjectBuilder clientObjectBuilder) => 
            new CachingClientObjectRegistrationScript(clientObjectBuilder, _cache, _logger);
    }
}
