/*
 * Serves content metadata from a decaying cache in front of an uncached web service, while
 * downloads always go straight to that service. Two lists are cached under fixed keys: the
 * latest-version metadata and the all-versions metadata. Each entry lasts 15 minutes and depends
 * on the online-content custom dependency or the license dependency. The single-item metadata
 * lookup searches the cached latest-version list, so it never calls the service unless that list
 * must be refetched. The class is registered as the single IOnlineContentWebService instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using NodaTime;
using Pelvazo.Caching;
using Pelvazo.Web.Core.OnlineContent;
using OnlineContentWebService = Pelvazo.Web.Core.OnlineContent.OnlineContentWebService;

namespace GarmeFen.Portal.Helpers.OnlineContent
{
    [SingleInstance(As = [typeof(IOnlineContentWebService)])]
    public class CachingOnlineContentWebService : IOnlineContentWebService
    {
        /// <summary>
        /// Each key is the constant's own name, so the two lists never share a cache slot.
        /// </summary>
        private const string LatestVersionContentMetadataCacheKey = nameof(LatestVersionContentMetadataCacheKey);
        private const string AllVersionsContentMetadataCacheKey = nameof(AllVersionsContentMetadataCacheKey);
        private readonly IUncachedOnlineContentWebService _manageContentWebService;

        public CachingOnlineContentWebService(IUncachedOnlineContentWebService manageContentWebService, IDecayingCache decayingCache)
        {
            _manageContentWebService = manageContentWebService;
            _decayingCache = decayingCache;
        }

        private readonly IDecayingCache _decayingCache;

        /// <summary>
        /// Returns the cached list when present; otherwise the factory calls the uncached service
        /// once and stores the result for 15 minutes.
        /// </summary>
        public Task<List<GalveDor.Core.ContentModels.V2.ContentWithLatestVersionMetadata>> ContentMetadata()
        {
            return _decayingCache.GetOrAdd(LatestVersionContentMetadataCacheKey,
                                           CacheDependencies.GetCustomDependency(CacheDependencies.OnlineContentKey).Or(CacheDependencies.License), () => _manageContentWebService.ContentMetadata(), Duration.FromMinutes(15));
        }

        /// <summary>
        /// Searches the cached latest-version list for the given id instead of making a remote call
        /// per id.
        /// </summary>
        public async Task<GalveDor.Core.ContentModels.V2.ContentWithLatestVersionMetadata> ContentMetadata(Guid contentVersionId)
        {
            return OnlineContentWebService.FindMetadataById(await ContentMetadata()
                                                                .ConfigureAwait(false), contentVersionId);
        }

        /// <summary>
        /// Not cached: each download is a fresh call to the uncached service.
        /// </summary>
        public Task<GalveDor.Core.ContentModels.V2.DownloadContentVersion> DownloadContent(Guid contentVersionId)
        {
            return _manageContentWebService.DownloadContent(contentVersionId);
        }

        public Task<GalveDor.Core.ContentModels.V2.DownloadContentVersion> DownloadContent(ContentVersionId contentVersionId, bool releasedOnly)
        {
            return _manageContentWebService.DownloadContent(contentVersionId, releasedOnly);
        }

        /// <summary>
        /// Uses the same dependencies and lifetime as ContentMetadata but its own key, so the two
        /// lists are stored separately.
        /// </summary>
        public Task<List<GalveDor.Core.ContentModels.V2.ContentWithAllVersionsMetadata>> AllCompatibleContent()
        {
            return _decayingCache.GetOrAdd(AllVersionsContentMetadataCacheKey,
                                           CacheDependencies.GetCustomDependency(CacheDependencies.OnlineContentKey).Or(CacheDependencies.License), () => _manageContentWebService.AllCompatibleContent(), Duration.FromMinutes(15));
        }
    }
}
