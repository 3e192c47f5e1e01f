/*
 * Stores role-member search results for each provider id in a concurrent dictionary held by this
 * instance; SetGroups replaces any list stored earlier for that provider.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Controllers.Helper
{
    internal class RoleMemberSearchResultCache : IRoleMemberSearchResultCache
    {
        public IReadOnlyList<RoleMemberSearchResult> GetGroups(ProviderId providerId)
        {
            return _securityGroupCache.Get(providerId);
        }

        public void SetGroups(ProviderId providerId, IReadOnlyList<RoleMemberSearchResult> groups) =>
            _securityGroupCache[providerId] = groups;

        /// <summary>
        /// The ConcurrentDictionary lets Get and Set calls from different threads run without an
        /// explicit lock.
        /// </summary>
        private readonly IDictionary<ProviderId, IReadOnlyList<RoleMemberSearchResult>> _securityGroupCache = new System.Collections.Concurrent.ConcurrentDictionary<ProviderId, IReadOnlyList<RoleMemberSearchResult>>();
    }
}
