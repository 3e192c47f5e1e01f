/*
 * Watches settings changes and drops the cached translation service token when the translation key
 * or URL setting changes. As a result, a token obtained with the old values is no longer served
 * from the shared cache.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(ISettingsChangedObserver) })]
    public class TranslationServiceKeyObserver : ISettingsChangedObserver
    {
        public TranslationServiceKeyObserver(ICacheProvider cache, TranslationServiceKey translationServiceKey, TranslationServiceUrl translationServiceUrl)
        {
            _cache = cache;
            _translationServiceKey = translationServiceKey;
            _translationServiceUrl = translationServiceUrl;
        }

        public void OnNext(IList<string> changedSettings)
        {
            if (TranslationServiceSettingsChanged(changedSettings))
            {
                // This key string must match the one used wherever the token is stored, or the
                // removal misses it.
                var tokenCacheKey = "TranslationServiceToken";
                _cache.Shared.Remove(tokenCacheKey);
            }
        }

        private bool TranslationServiceSettingsChanged(IEnumerable<string> changedSettings)
        {
            // Matches the settings' Key names exactly against the changed list; an empty list
            // changes nothing.
            return changedSettings.Any(s => s == _translationServiceKey.Key || s == _translationServiceUrl.Key);
        }

        private readonly ICacheProvider _cache;
        private readonly TranslationServiceKey _translationServiceKey;
        private readonly TranslationServiceUrl _translationServiceUrl;
    }
}
