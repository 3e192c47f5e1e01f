/*
 * Builds the "Tooltips" client object: for each scripted tooltip entry of each provider, it
 * generates the tooltips for the current content culture and wraps them with that entry's
 * namespace. Caching is keyed by culture name, tied to the language dependency and kept for the
 * application lifetime.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Cultures;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core.Tooltips
{
    public class TooltipsClientObjectBuilder : IClientObjectBuilder
    {
        private readonly ITooltipsGenerator _tooltipsGenerator;
        private readonly IEnumerable<ITooltipProvider> _tooltipProviders;
        private readonly ICultureProvider _cultureProvider;

        public TooltipsClientObjectBuilder(ITooltipsGenerator tooltipsGenerator, IEnumerable<ITooltipProvider> tooltipProviders, ICultureProvider cultureProvider)
        {
            _tooltipsGenerator = tooltipsGenerator;
            _tooltipProviders = tooltipProviders;
            _cultureProvider = cultureProvider;
        }

        public string Id => "Tooltips";
        public PelvazoCacheDependency? CacheDependency => CacheDependencies.Language;
        public CacheExpireType CacheExpireType => Pelvazo.Caching.CacheExpireType.ApplicationLifetime;
        /// <summary>
        /// Gives one cached result per content culture name. The property is virtual so a subclass
        /// can change the key.
        /// </summary>
        public virtual string? CacheKey => _cultureProvider.ContentCulture.Name;
        public bool OverridesExisting => true;
        public object Build()
        {
            // The result is a deferred query, so generation runs only when it is enumerated, using
            // the content culture current at that moment.
            return _tooltipProviders
                .SelectMany(t => t.ScriptedTooltips)
                .Select(tooltipInfo => new NamespacedTooltips(
                    tooltipInfo.Namespace,
                    _tooltipsGenerator.Generate(
                        tooltipInfo.TextCollectionProvider, 
                        _cultureProvider.ContentCulture, 
                        helpUrlContextKey: null
                    )
                ));
        }
    }
}
