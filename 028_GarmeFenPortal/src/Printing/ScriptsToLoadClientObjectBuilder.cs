/*
 * Supplies the caller's script list as a client object with the Id ScriptsToLoad. Because
 * OverridesExisting is true, the print script builder keeps one such object per Id and emits it
 * before non-overriding ones. It is constructed directly rather than registered automatically.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Caching;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Printing
{
    [NoAutomaticRegistration]
    internal class ScriptsToLoadClientObjectBuilder : IClientObjectBuilder
    {
        private readonly IEnumerable<string> _scripts;

        public ScriptsToLoadClientObjectBuilder(IEnumerable<string> scripts)
        {
            _scripts = scripts;
        }

        public string Id => "ScriptsToLoad";

        public PelvazoCacheDependency CacheDependency => CacheDependencies.Manual;
        public CacheExpireType CacheExpireType => CacheExpireType.Sliding;
        public string CacheKey => string.Empty;
        public bool OverridesExisting => true;
        
        public object Build() => _scripts;
    }
}
