/*
 * Wraps the uncached EDM model provider with a shared-cache lookup. A model is built from the
 * warehouse schema only when no entry exists for the same published model and user. The built
 * model is then stored under that key with the Cube dependency and the configured
 * schedule-or-sliding expiry.
 */
using System;
using System.Threading;
using ObmeDor.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.OData;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.OData
{
    [SingleInstance(As = new[] { typeof(IEdmModelProvider) })]
    internal class CachingEdmModelProvider : IEdmModelProvider
    {
        private readonly EdmModelProvider decorated; 

        private readonly ICacheProvider cache;
        private readonly ODataModelCacheTimeoutMinutes cacheTimeout;

        public CachingEdmModelProvider(EdmModelProvider innerProvider, ICacheProvider cache, ODataModelCacheTimeoutMinutes cacheTimeout)
        {
            this.decorated = innerProvider;
            this.cache = cache;
            this.cacheTimeout = cacheTimeout;
        }

        public MappedEdmModel GetModel(PublishedModelResource publishedModelResource, UserId user, CancellationToken cancellationToken)
        {
            // The user is part of the key because each user's model holds only the tables that
            // user can access, so two users never share an entry.
            var key = $"EDM_MODEL {publishedModelResource.Id} {user}";
            var value = cache.Shared[key] as MappedEdmModel;
            if (value == null)
            {
                value = this.decorated.GetModel(publishedModelResource, user, cancellationToken);
                cache.Shared.Insert(key, value, CacheDependencies.Cube, CacheExpireType.ExpireOnScheduleOrSliding, TimeSpan.FromMinutes(cacheTimeout));
            }

            return value;
        }
    }
}
