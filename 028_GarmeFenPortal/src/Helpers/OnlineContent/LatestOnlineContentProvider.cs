/*
 * Finds, for a content key, the id of the newest content version that meets a status rule. It
 * reads the metadata from the caching IOnlineContentWebService after removing the shared entry
 * whose key that service's cached lists depend on.
 */
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.Web.Core.OnlineContent;

namespace GarmeFen.Portal.Helpers.OnlineContent
{
    [SingleInstance(As = [typeof(ILatestOnlineContentProvider)])]
    public class LatestOnlineContentProvider : ILatestOnlineContentProvider
    {
        public LatestOnlineContentProvider(IOnlineContentWebService onlineContentWebService, ICacheProvider cache)
        {
            _onlineContentWebService = onlineContentWebService;
            _cache = cache;
        }

        private readonly IOnlineContentWebService _onlineContentWebService;
        private readonly ICacheProvider _cache;

        public async Task<Maybe<ContentVersionId>> ContentVersionId(string key, ContentStatus contentStatus)
        {
            // Removes the shared entry under OnlineContentKey, the key the cached metadata lists
            // depend on, before the metadata is read.
            _cache.Shared.Remove(CacheDependencies.OnlineContentKey);
            // Items are sorted newest version first, and the first one that passes the status test
            // wins. For example, given version 3 unapproved and version 2 approved,
            // TestingOrReleased gives 3 and any other status gives 2. No match gives an empty
            // Maybe.
            return (await _onlineContentWebService.ContentMetadata()
                                                  .ConfigureAwait(false))
                .Where(m => m.ContentMetadata.ContentKey == key)
                .OrderByDescending(m => m.LatestVersionMetadata.Version)
                .FirstOrNone(m => contentStatus == ContentStatus.TestingOrReleased ||
                                  m.LatestVersionMetadata.ApprovalStatus == GalveDor.Core.ContentModels.V2.ContentVersionApprovalStatus.Approved)
                .Select(m => new ContentVersionId(m));
        }
    }
}
