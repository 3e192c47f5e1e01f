/*
 * Caches role member search results keyed by provider id: SetGroups stores a read-only list and
 * GetGroups reads the list back for that provider.
 */
using System.Collections.Generic;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IRoleMemberSearchResultCache
    {
        IReadOnlyList<RoleMemberSearchResult> GetGroups(ProviderId providerId);

        void SetGroups(ProviderId providerId, IReadOnlyList<RoleMemberSearchResult> groups);
    }
}
